/*
 * Stands in for the image service with fixed, empty answers. GetServiceInfo reports the version
 * given to the constructor with the executing assembly's build number. The remaining methods are
 * virtual: the ones returning arrays return empty arrays rather than null, the ones returning
 * numbers mostly return zero, and the ref arguments are overwritten with empty strings, zeros or a
 * scale of one. A test subclass can override any single call to feed specific image data.
 */
using System;
using galsafen.fw;
using galsafen.fw.comm;

namespace galsafen.db.fr
{
  public class ImageMock : IImage
  {
    private ServiceVersion expectedServiceVersion;

    public ImageMock(ServiceVersion expectedServiceVersion)
    {
      this.expectedServiceVersion = expectedServiceVersion;
    }

    public ServiceInfo GetServiceInfo()
    {
      // Return all versions calculated from current settings
      ServiceInfo serviceInfo = new ServiceInfo();
      serviceInfo.FullServiceVersion = expectedServiceVersion.Full;
      // Convert.ToUInt16 throws if the build number lies outside 0 to 65535.
      serviceInfo.ServiceHostBuildNo = Convert.ToUInt16(ConfigurationHelper.GetBuildNoFromAssembly(System.Reflection.Assembly.GetExecutingAssembly()));

      return serviceInfo;
    }

    /// <summary>
    /// Loading does nothing, so no later call depends on a Load having happened.
    /// </summary>
    public virtual void Load(string imageGuid, string databaseGuid)
    {
    }

    public virtual int GetDocumentProperties(string imageGuid, string databaseGuid, ref String name, ref String author, ref String company, ref Int64 time, ref String productName, ref String productVersion, ref int buildNumber)
    {
      // The chained assignment sets all five strings to the empty string; the method then returns
      // 1 with zero time and build number.
      name = author = company = productName = productVersion = string.Empty;
      time = 0;
      buildNumber = 0;
      return 1;
    }

    public virtual int GetSlideProperties(string imageGuid, string databaseGuid, ref String specimen, ref String species, ref String tissue, ref String preparation, ref String staining, ref String slideInfo, ref String slideName)
    {
      // All seven slide strings become empty and the method returns 1, the same value the document
      // call returns.
      specimen = species = tissue = preparation = staining = slideInfo = slideName = string.Empty;
      return 1;
    }

    /// <summary>
    /// No stack ids, so a caller that iterates stacks sees an empty image; the per-stack methods
    /// below still answer for any stackId passed directly.
    /// </summary>
    public virtual int[] GetStackIds(string imageGuid, string databaseGuid)
    {
      return new int[0];
    }

    /// <summary>
    /// Every stack reports visible, whatever its id.
    /// </summary>
    public virtual Boolean GetStackVisibility(string imageGuid, string databaseGuid, int stackId)
    {
      return true;
    }

    public virtual int GetStackBlendMode(string imageGuid, string databaseGuid, int stackId)
    {
      return 0;
    }

    public virtual double GetStackTransparency(string imageGuid, string databaseGuid, int stackId)
    {
      return 0;
    }

    public virtual string GetStackName(string imageGuid, string databaseGuid, int stackId)
    {
      return string.Empty;
    }

    public virtual int GetStackType(string imageGuid, string databaseGuid, int stackId)
    {
      return 0;
    }

    public virtual byte[] GetThumbnail(string imageGuid, string databaseGuid, int stackId)
    {
      return new byte[0];
    }

    /// <summary>
    /// Clears the version and returns an empty blob for any stack and blob id.
    /// </summary>
    public virtual byte[] GetBlob(string imageGuid, string databaseGuid, int stackId, int blobId, ref uint version)
    {
      version = 0;
      return new byte[0];
    }

    public virtual int[] GetSampleIds(string imageGuid, string databaseGuid, int stackId)
    {
      return new int[0];
    }

    /// <summary>
    /// Reports first channel 0 and a channel count of 0, and returns 1.
    /// </summary>
    public virtual int GetFirstChannelIdAndCount(string imageGuid, string databaseGuid, int stackId, int sampleId, ref int channelId, ref int channelCount)
    {
      channelId = 0;
      channelCount = 0;
      return 1;
    }

    /// <summary>
    /// Every channel reports visible, like every stack.
    /// </summary>
    public virtual bool GetChannelVisibility(string imageGuid, string databaseGuid, int stackId, int channelId)
    {
      return true;
    }

    public virtual double[] GetChannelLimits(string imageGuid, string databaseGuid, int stackId, int channelId)
    {
      return new double[0];
    }

    public virtual byte[] GetChannelColor(string imageGuid, string databaseGuid, int stackId, int channelId)
    {
      return new byte[0];
    }

    public virtual string GetChannelName(string imageGuid, string databaseGuid, int stackId, int channelId)
    {
      return string.Empty;
    }

    public virtual int GetDimensionCount(string imageGuid, string databaseGuid, int stackId, int sampleId)
    {
      return 0;
    }

    public virtual int[] GetDimensionMeanings(string imageGuid, string databaseGuid, int stackId, int sampleId)
    {
      return new int[0];
    }

    public virtual double GetDimensionValue(string imageGuid, string databaseGuid, int stackId, int sampleId, int meaning, int[] frameIndex, ref String unit)
    {
      unit = string.Empty;
      return 0;
    }

    /// <summary>
    /// Offset 0 and scale 1 with no unit, the same neutral values GetCanvasCalibration gives on
    /// both axes.
    /// </summary>
    public virtual void GetDimensionCalibration(string imageGuid, string databaseGuid, int stackId, int sampleId, int meaning, ref double offset, ref double scale, ref string unit)
    {
      offset = 0;
      scale = 1;
      unit = string.Empty;
    }

    public virtual int[] GetBoundary(string imageGuid, string databaseGuid, int stackId, int sampleId)
    {
      return new int[0];
    }

    public virtual int[] GetVisibleBoundary(string imageGuid, string databaseGuid, int stackId, int sampleId)
    {
      return new int[0];
    }

    public virtual int[] GetPixelInfo(string imageGuid, string databaseGuid, int stackId, int sampleId)
    {
      return new int[0];
    }

    public virtual int GetCompressionFormat(string imageGuid, string databaseGuid, int stackId, int sampleId)
    {
      return 0;
    }

    public virtual int GetMaxOrder(string imageGuid, string databaseGuid, int stackId, int sampleId)
    {
      return 0;
    }

    public virtual int[] GetTileSize(string imageGuid, string databaseGuid, int stackId, int sampleId)
    {
      return new int[0];
    }

    public virtual int[] GetTileOrigin(string imageGuid, string databaseGuid, int stackId, int sampleId)
    {
      return new int[0];
    }

    /// <summary>
    /// Tiles are empty arrays for any index and order; the variant with a compression format does
    /// the same.
    /// </summary>
    public virtual byte[] GetTile(string imageGuid, string databaseGuid, int stackId, int sampleId, int[] index, int order)
    {
      return new byte[0];
    }

    public virtual byte[] GetTileWithCompressionFormat(string imageGuid, string databaseGuid, int stackId, int sampleId, int[] index, int order, int format)
    {
      return new byte[0];
    }

    public virtual byte[] GetMacroImage(string imageGuid, string databaseGuid)
    {
      return new byte[0];
    }

    public virtual int[] GetCanvasSize(string imageGuid, string databaseGuid)
    {
      return new int[0];
    }

    /// <summary>
    /// Both axes get offset 0, scale 1 and an empty unit, set in pairs by chained assignment.
    /// </summary>
    public virtual void GetCanvasCalibration(string imageGuid, string databaseGuid, ref double offsetX, ref double scaleX, ref string unitX, ref double offsetY, ref double scaleY, ref string unitY)
    {
      offsetX = offsetY = 0;
      scaleX = scaleY = 1;
      unitX = unitY = string.Empty;
    }

    public virtual byte[] GetBackground(string imageGuid, string databaseGuid, int stackId, int sampleId)
    {
      return new byte[0];
    }

    public virtual double[] GetBackgroundComponents(string imageGuid, string databaseGuid, int stackId, int sampleId)
    {
      return new double[0];
    }
  }
}
