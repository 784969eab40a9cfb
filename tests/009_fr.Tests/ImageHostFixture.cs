/*
 * Gives the image tests one running service host over a known image. The constructor points both
 * data environment variables into a fresh temporary folder, writes a generated bitmap at
 * images/{Database}/{Image}.bmp, and starts the host from the shipped Services.config with its
 * port rewritten to a free one. Dispose stops the host and deletes the folder. Tests call Pixel
 * with the same coordinates the bitmap was written from, so they can work out what any pixel, tile
 * or thumbnail should hold.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using galsafen.fw;
using galsafen.fw.comm;
using Xunit;

namespace galsafen.db.fr.Tests
{
    /// <summary>
    /// Starts the service host from its shipped Services.config on a free port, over a fresh image folder
    /// holding one bitmap and a fresh base directory of the native database layer, and builds 007's clients.
    /// </summary>
    public sealed class ImageHostFixture : IDisposable
    {
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "fr-images-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Both ids use the braced Guid format; the database id names the folder and the image id
        /// names the file.
        /// </summary>
        public readonly string Database = Guid.NewGuid().ToString("B");
        public readonly string Image = Guid.NewGuid().ToString("B");
        public readonly string Url;
        private readonly string config;

        public ImageHostFixture()
        {
            Environment.SetEnvironmentVariable("IMGWEBSVC_DATA_DIR", Path.Combine(Folder, "images"));
            Environment.SetEnvironmentVariable("DBSFR_BASE_DIR", Path.Combine(Folder, "db"));
            Directory.CreateDirectory(Path.Combine(Folder, "images", Database));
            File.WriteAllBytes(ImagePath(".bmp"), Bitmap());
            // Port 0 lets the OS pick a free port, which is released again so the host can bind
            // it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            string baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
            config = Path.Combine(Folder, "services.config");
            File.WriteAllText(config, File.ReadAllText(Path.Combine(baseDirectory, "Services.config")).Replace(":8731/", ":" + port + "/"));
            ConfigurationHelper.ApplicationDataDirectory = baseDirectory;
            ServiceHost.Program.Start(config);
            Url = "http://127.0.0.1:" + port;
        }

        public string ImagePath(string suffix)
        {
            return Path.Combine(Folder, "images", Database, Image + suffix);
        }

        public RemoteImage RemoteImage()
        {
            return new RemoteImage(ConfigurableChannelCreator<IImageService>.CreateChannelFromServerUrl("fr.config", Url, "ImageService"), new ServiceVersion(30, 0));
        }

        public RemoteRecovery RemoteRecovery()
        {
            return new RemoteRecovery(ConfigurableChannelCreator<IRecoveryService>.CreateChannelFromServerUrl("fr.config", Url, "RecoveryService"), new ServiceVersion(30, 0));
        }

        /// <summary>
        /// A 300 x 200 pixel, 24-bit bottom-up bitmap at 0.5 µm a pixel: white, with a rectangle from (40, 30) to
        /// (289, 149) whose pixel (x, y) is red x - 40, green y - 30, blue 7.
        /// </summary>
        public static byte[] Bitmap()
        {
            // Each row holds 300 × 3 = 900 bytes, already a multiple of 4, so rows need no
            // padding.
            const int width = 300, height = 200, stride = 900;
            var bytes = new byte[54 + stride * height];
            // These are the BMP file header after "BM" and the 40-byte info header, as 32-bit
            // words. In order: file size, reserved, pixel data offset 54, header size 40, width,
            // height, 1 plane with 24 bits in the upper half, no compression, and data size. Then
            // come 2,000,000 pixels per metre both ways, which is 0.5 µm a pixel, and no palette.
            var header = new[] { bytes.Length, 0, 54, 40, width, height, 1 | 24 << 16, 0, stride * height, 2000000, 2000000, 0, 0 };
            bytes[0] = (byte)'B';
            bytes[1] = (byte)'M';
            Buffer.BlockCopy(header, 0, bytes, 2, header.Length * 4);
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    var (r, g, b) = Pixel(x, y);
                    // Rows are stored bottom-up, so image row y goes to file row 199 - y; for
                    // example pixel (40, 30) lands at 54 + 169 × 900 + 120.
                    int at = 54 + (height - 1 - y) * stride + 3 * x;
                    // BMP stores each pixel as blue, green, red.
                    bytes[at] = b;
                    bytes[at + 1] = g;
                    bytes[at + 2] = r;
                }
            return bytes;
        }

        public static (byte, byte, byte) Pixel(int x, int y)
        {
            // Inside the rectangle, red runs 0..249 and green 0..119, both within a byte; pixel
            // (60, 30), for example, is (20, 0, 7).
            return x >= 40 && x < 290 && y >= 30 && y < 150 ? ((byte)(x - 40), (byte)(y - 30), (byte)7) : ((byte)255, (byte)255, (byte)255);
        }

        public void Dispose()
        {
            // The host is stopped before the folder is deleted, since it serves images from that
            // folder.
            ServiceHost.Program.Stop();
            Directory.Delete(Folder, true);
        }
    }

    [CollectionDefinition("image host")]
    public class ImageHostCollection : ICollectionFixture<ImageHostFixture>
    {
    }
}
