/*
 * Reads the fixture's 300 x 200 bitmap back through the image service and compares each answer
 * with values worked out from ImageHostFixture.Bitmap and Pixel. The tests cover document and
 * slide properties, the single stack with its thumbnail and blob, the three channels, and
 * calibration from the bitmap's resolution. They also cover tile cutting at two orders, canvas and
 * background, and the faults the service answers for bad arguments. Expected pixels come from
 * Pixel at the matching image coordinate, so the file and the expectations follow the same
 * formula.
 */
using System;
using System.IO;
using System.ServiceModel;
using Xunit;

namespace galsafen.db.fr.Tests
{
    [Collection("image host")]
    public class ImageServiceTests
    {
        private readonly ImageHostFixture host;
        private readonly string db, img;

        public ImageServiceTests(ImageHostFixture host)
        {
            this.host = host;
            db = host.Database;
            img = host.Image;
        }

        [Fact]
        public void ImageLoadsWithItsDocumentAndSlideProperties()
        {
            using (var image = host.RemoteImage())
            {
                Assert.Equal(new ServiceVersion(30, 0).Full, image.GetServiceInfo().FullServiceVersion);
                image.Load(img, db);
                string name = null, author = null, company = null, product = null, version = null;
                long time = 0;
                int build = -1;
                Assert.Equal(1, image.GetDocumentProperties(img, db, ref name, ref author, ref company, ref time, ref product, ref version, ref build));
                // The document name is the image id and the product is the file's format; the
                // author is read but not checked.
                Assert.Equal((img, "", "BMP", "3", 0), (name, company, product, version, build));
                // The document time is the bitmap's last write time in whole Unix seconds.
                Assert.Equal(new DateTimeOffset(File.GetLastWriteTimeUtc(host.ImagePath(".bmp"))).ToUnixTimeSeconds(), time);
                string specimen = null, species = null, tissue = null, preparation = null, staining = null, info = null, slide = null;
                Assert.Equal(1, image.GetSlideProperties(img, db, ref specimen, ref species, ref tissue, ref preparation, ref staining, ref info, ref slide));
                // The slide info describes size and bit depth, the slide name is again the image
                // id, and staining is empty.
                Assert.Equal(("300 x 200 pixels, 24 bits", img, ""), (info, slide, staining));
            }
        }

        [Fact]
        public void StackAnswersItsPropertiesThumbnailAndBlob()
        {
            // A file named {image}.0.3.blob beside the bitmap is served as blob 3 of stack 0.
            File.WriteAllBytes(host.ImagePath(".0.3.blob"), new byte[] { 1, 2, 3, 4, 5 });
            using (var image = host.RemoteImage())
            {
                // A plain bitmap has exactly one stack, id 0, named after the image and visible,
                // with type, blend mode and transparency all 0.
                Assert.Equal(new[] { 0 }, image.GetStackIds(img, db));
                Assert.Equal(img, image.GetStackName(img, db, 0));
                Assert.Equal(0, image.GetStackType(img, db, 0));
                Assert.True(image.GetStackVisibility(img, db, 0));
                Assert.Equal(0, image.GetStackBlendMode(img, db, 0));
                Assert.Equal(0.0, image.GetStackTransparency(img, db, 0));

                byte[] thumbnail = image.GetThumbnail(img, db, 0);
                Assert.Equal(new[] { (byte)'B', (byte)'M' }, new[] { thumbnail[0], thumbnail[1] });
                // The thumbnail is a BMP of 100 x 67: 300 / 3 = 100 and 200 / 3 = 66.7, rounded to
                // 67. A row takes 100 × 3 = 300 bytes with no padding, which the pixel offset
                // below relies on.
                Assert.Equal((100, 67), (BitConverter.ToInt32(thumbnail, 18), BitConverter.ToInt32(thumbnail, 22)));
                Assert.Equal(thumbnail.Length, BitConverter.ToInt32(thumbnail, 2));
                // bottom row of the file is the image's top row: white; pixel (20, 10) of the thumbnail is (60, 30) of the image
                Assert.Equal(new byte[] { 7, 0, 20 }, Slice(thumbnail, 54 + (66 - 10) * 300 + 3 * 20, 3));

                uint version = 0;
                Assert.Equal(new byte[] { 1, 2, 3, 4, 5 }, image.GetBlob(img, db, 0, 3, ref version));
                // The blob's version comes back through the ref argument as 1.
                Assert.Equal(1u, version);
            }
        }

        [Fact]
        public void SampleAndChannelsAnswerIdsVisibilityLimitsColourAndName()
        {
            using (var image = host.RemoteImage())
            {
                // There is one sample, id 0, whose three channels start at id 0; channel 3 does
                // not exist, so its visibility is false.
                Assert.Equal(new[] { 0 }, image.GetSampleIds(img, db, 0));
                int first = -1, count = 0;
                Assert.Equal(1, image.GetFirstChannelIdAndCount(img, db, 0, 0, ref first, ref count));
                Assert.Equal((0, 3), (first, count));
                Assert.True(image.GetChannelVisibility(img, db, 0, 2));
                Assert.False(image.GetChannelVisibility(img, db, 0, 3));
                // Limits are the smallest and largest value a channel holds: green runs from 0 in
                // the rectangle to 255 in the white, and blue never drops below 7.
                Assert.Equal(new[] { 0.0, 255.0 }, image.GetChannelLimits(img, db, 0, 1));
                Assert.Equal(new[] { 7.0, 255.0 }, image.GetChannelLimits(img, db, 0, 2));
                Assert.Equal(new byte[] { 0, 255, 0 }, image.GetChannelColor(img, db, 0, 1));
                Assert.Equal("Blue", image.GetChannelName(img, db, 0, 2));
            }
        }

        [Fact]
        public void DimensionsAreCalibratedFromTheBitmapResolution()
        {
            using (var image = host.RemoteImage())
            {
                // There are two dimensions with meanings 1 and 2, both calibrated from the
                // 2,000,000 pixels per metre in the header.
                Assert.Equal(2, image.GetDimensionCount(img, db, 0, 0));
                Assert.Equal(new[] { 1, 2 }, image.GetDimensionMeanings(img, db, 0, 0));
                string unit = null;
                // Dimension 2 reads the second coordinate of {10, 120}: 120 pixels × 0.5 µm = 60
                // µm.
                Assert.Equal(60.0, image.GetDimensionValue(img, db, 0, 0, 2, new[] { 10, 120 }, ref unit));
                Assert.Equal("µm", unit);
                double offset = -1, scale = 0;
                unit = null;
                image.GetDimensionCalibration(img, db, 0, 0, 1, ref offset, ref scale, ref unit);
                // A pixel spacing of 1 / 2,000,000 m gives a scale of 0.5 µm with no offset.
                Assert.Equal((0.0, 0.5, "µm"), (offset, scale, unit));
            }
        }

        [Fact]
        public void PixelBufferAnswersBoundariesLayoutAndTiles()
        {
            using (var image = host.RemoteImage())
            {
                // Boundaries are x, y, width, height; the visible boundary matches the coloured
                // rectangle, 250 × 120 from (40, 30).
                Assert.Equal(new[] { 0, 0, 300, 200 }, image.GetBoundary(img, db, 0, 0));
                Assert.Equal(new[] { 40, 30, 250, 120 }, image.GetVisibleBoundary(img, db, 0, 0));
                Assert.Equal(new[] { 8, 3 }, image.GetPixelInfo(img, db, 0, 0));
                Assert.Equal(0, image.GetCompressionFormat(img, db, 0, 0));
                // Max order is 1, with 256 x 256 tiles from origin (0, 0), so order 0 needs two
                // tile columns, 0-255 and 256-299, and one row.
                Assert.Equal(1, image.GetMaxOrder(img, db, 0, 0));
                Assert.Equal(new[] { 256, 256 }, image.GetTileSize(img, db, 0, 0));
                Assert.Equal(new[] { 0, 0 }, image.GetTileOrigin(img, db, 0, 0));

                // tile (1, 0) of order 0 is cut at the image's right edge: 44 x 200 pixels
                byte[] tile = image.GetTile(img, db, 0, 0, new[] { 1, 0 }, 0);
                Assert.Equal(44 * 200 * 3, tile.Length);
                // Row 40, column 4 of that tile is image pixel (256 + 4, 40); tiles hold rows
                // top-down as red, green, blue with no padding.
                Assert.Equal(Rgb(260, 40), Slice(tile, (40 * 44 + 4) * 3, 3));
                // order 1 takes every second pixel: 150 x 100 in one tile
                tile = image.GetTileWithCompressionFormat(img, db, 0, 0, new[] { 0, 0 }, 1, 0);
                Assert.Equal(150 * 100 * 3, tile.Length);
                // Row 40, column 50 of the halved tile is image pixel (100, 80).
                Assert.Equal(Rgb(100, 80), Slice(tile, (40 * 150 + 50) * 3, 3));
            }
        }

        [Fact]
        public void CanvasIsTheImageAndBackgroundTheMostFrequentValueOfEachComponent()
        {
            // 3 x 1 pixels, 24 bits, no resolution: (1, 2, 3), (1, 5, 3), (4, 5, 6)
            string small = Guid.NewGuid().ToString("B");
            // The file is the 54-byte header plus one row of 9 pixel bytes padded to 12.
            var bytes = new byte[66];
            // The header layout matches ImageHostFixture.Bitmap, with file size 66, width 3,
            // height 1, data size 12 and resolution 0.
            Buffer.BlockCopy(new[] { 66, 0, 54, 40, 3, 1, 1 | 24 << 16, 0, 12, 0, 0, 0, 0 }, 0, bytes, 2, 52);
            bytes[0] = (byte)'B';
            bytes[1] = (byte)'M';
            // The pixels are written in BMP's blue, green, red order, followed by three zero
            // padding bytes.
            new byte[] { 3, 2, 1, 3, 5, 1, 6, 5, 4 }.CopyTo(bytes, 54);
            File.WriteAllBytes(Path.Combine(Path.GetDirectoryName(host.ImagePath(".bmp")), small + ".bmp"), bytes);
            using (var image = host.RemoteImage())
            {
                // The canvas is the fixture's image, 300 x 200, calibrated at 0.5 µm on both axes.
                Assert.Equal(new[] { 300, 200 }, image.GetCanvasSize(img, db));
                double offsetX = -1, scaleX = 0, offsetY = -1, scaleY = 0;
                string unitX = null, unitY = null;
                image.GetCanvasCalibration(img, db, ref offsetX, ref scaleX, ref unitX, ref offsetY, ref scaleY, ref unitY);
                Assert.Equal((0.0, 0.5, "µm", 0.0, 0.5, "µm"), (offsetX, scaleX, unitX, offsetY, scaleY, unitY));
                // For each component the most frequent value wins: red 1, 1, 4 gives 1, green 2,
                // 5, 5 gives 5, and blue 3, 3, 6 gives 3.
                Assert.Equal(new byte[] { 1, 5, 3 }, image.GetBackground(small, db, 0, 0));
                Assert.Equal(new[] { 1.0, 5.0, 3.0 }, image.GetBackgroundComponents(small, db, 0, 0));
            }
        }

        [Fact]
        public void FailuresOfTheImageLibraryReachTheClientAsImageServiceFaults()
        {
            using (var image = host.RemoteImage())
            {
                // An image id with no file answers -104, and out-of-range arguments answer -12.
                // The -12 cases are channel 3 of three, tile column 2 starting at x 512 beyond the
                // 300-pixel width, stack 1 of one, compression format 1 where the image reports
                // format 0, and a name that climbs out of the database folder.
                Assert.Equal(-104, Assert.Throws<FaultException<ImageServiceFault>>(() => image.Load(Guid.NewGuid().ToString("B"), db)).Detail.IWS_Code);
                Assert.Equal(-12, Assert.Throws<FaultException<ImageServiceFault>>(() => image.GetChannelName(img, db, 0, 3)).Detail.IWS_Code);
                Assert.Equal(-12, Assert.Throws<FaultException<ImageServiceFault>>(() => image.GetTile(img, db, 0, 0, new[] { 2, 0 }, 0)).Detail.IWS_Code);
                Assert.Equal(-12, Assert.Throws<FaultException<ImageServiceFault>>(() => image.GetMaxOrder(img, db, 1, 0)).Detail.IWS_Code);
                Assert.Equal(-12, Assert.Throws<FaultException<ImageServiceFault>>(() => image.GetTileWithCompressionFormat(img, db, 0, 0, new[] { 0, 0 }, 0, 1)).Detail.IWS_Code);
                Assert.Equal(-12, Assert.Throws<FaultException<ImageServiceFault>>(() => image.Load("../" + img, db)).Detail.IWS_Code);
            }
        }

        private static byte[] Rgb(int x, int y)
        {
            // Expected tile bytes are in red, green, blue order, taken from the same Pixel the
            // bitmap was written from.
            var (r, g, b) = ImageHostFixture.Pixel(x, y);
            return new[] { r, g, b };
        }

        private static byte[] Slice(byte[] bytes, int start, int count)
        {
            var slice = new byte[count];
            Array.Copy(bytes, start, slice, 0, count);
            return slice;
        }
    }
}
