// Example: reads an image's properties and its first tile through 007's RemoteImage from the image service of
// the service host (services/ServiceHost), which finds the image as <data dir>/<database>/<image>.bmp.
// Usage: ImageReader.exe [server url] [database] [image]; defaults: http://127.0.0.1:8731 example-db example-image
using System;
using galsafen.db.fr;
using galsafen.fw;
using galsafen.fw.comm;

namespace ImageReader
{
    /// <summary>
    /// Reads a single path through the image: the first stack, its first sample, that sample's
    /// channel range and the tile at (0, 0). It prints what it finds, and stops with an exception
    /// if any list it indexes comes back empty.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            // Arguments are positional. The database can only be given after a URL, and the image
            // only after both; each one left out falls back to its default.
            string url = args.Length > 0 ? args[0] : "http://127.0.0.1:8731";
            string database = args.Length > 1 ? args[1] : "example-db";
            string imageGuid = args.Length > 2 ? args[2] : "example-image";
            // The data directory is set to the executable's folder before the channel is created
            // from fr.config.
            ConfigurationHelper.ApplicationDataDirectory = AppDomain.CurrentDomain.BaseDirectory;
            var channel = ConfigurableChannelCreator<IImageService>.CreateChannelFromServerUrl("fr.config", url, "ImageService");
            // The using block disposes the RemoteImage when it ends, also when a remote call
            // throws.
            using (var image = new RemoteImage(channel, new galsafen.db.fr.ServiceVersion(30, 0)))
            {
                image.Load(imageGuid, database);
                string name = null, author = null, company = null, product = null, version = null;
                long time = 0;
                int build = 0;
                // The properties come back through ref parameters, so C# requires each local to be
                // initialised first. Author, company and build are fetched but not printed.
                image.GetDocumentProperties(imageGuid, database, ref name, ref author, ref company, ref time, ref product, ref version, ref build);
                // The time is taken as Unix seconds; a returned 0 prints with the "u" format as
                // 1970-01-01 00:00:00Z.
                Console.WriteLine("document {0}, {1} {2}, written {3:u}", name, product, version, DateTimeOffset.FromUnixTimeSeconds(time));

                // Only the first id is used, so an empty array throws IndexOutOfRangeException
                // here or on the next line.
                int stack = image.GetStackIds(imageGuid, database)[0];
                int sample = image.GetSampleIds(imageGuid, database, stack)[0];
                int channelId = 0, channels = 0;
                image.GetFirstChannelIdAndCount(imageGuid, database, stack, sample, ref channelId, ref channels);
                // Elements 2 and 3 are printed as width and height, so the returned array needs at
                // least four elements.
                int[] boundary = image.GetBoundary(imageGuid, database, stack, sample);
                double offset = 0, scale = 0;
                string unit = null;
                // The calibration of dimension 1 supplies the scale and unit printed as the size
                // of a pixel.
                image.GetDimensionCalibration(imageGuid, database, stack, sample, 1, ref offset, ref scale, ref unit);
                Console.WriteLine("stack {0} \"{1}\": {2} x {3} pixels of {4} {5} a pixel, {6} channels",
                    stack, image.GetStackName(imageGuid, database, stack), boundary[2], boundary[3], scale, unit, channels);
                // The channel ids form a contiguous range starting at channelId: a first id of 2
                // with a count of 3 visits channels 2, 3 and 4.
                for (int c = channelId; c < channelId + channels; c++)
                {
                    double[] limits = image.GetChannelLimits(imageGuid, database, stack, c);
                    Console.WriteLine("  channel {0} {1}: values {2} to {3}", c, image.GetChannelName(imageGuid, database, stack, c), limits[0], limits[1]);
                }

                int[] tileSize = image.GetTileSize(imageGuid, database, stack, sample);
                byte[] tile = image.GetTile(imageGuid, database, stack, sample, new[] { 0, 0 }, 0);
                // BitConverter.ToString prints the first channels bytes as hyphen-separated hex
                // pairs, so bytes 10, 20, 30 print as 0A-14-1E. It throws an ArgumentException if
                // the tile is shorter than channels bytes.
                Console.WriteLine("tile (0, 0) of {0} x {1}: {2} bytes, first pixel {3}", tileSize[0], tileSize[1], tile.Length,
                    BitConverter.ToString(tile, 0, channels));
            }
        }
    }
}
