/*
 * Process-wide singleton that broadcasts log items. Assigning SubjectState stores the item and
 * raises Notify synchronously, on the caller's thread, for every subscribed observer.
 */
namespace galsafen.fw.comm
{
  public sealed class LogSubject
  {
    public delegate void Callback(LogItem logItem);

    public event Callback Notify;

    private static volatile LogSubject instance;
    private LogItem subjectState;

    private LogSubject()
    {
    }

    public static LogSubject Instance
    {
      get
      {
        lock (typeof(LogSubject))
        {
          if (instance == null)
          {
            instance = new LogSubject();
          }
        }

        return instance;
      }
    }

    public LogItem SubjectState
    {
      get { return subjectState; }

      set
      {
        subjectState = value;

        // With no subscribers the item is only stored, and the next assignment overwrites it.
        if (Notify != null)
        {
          Notify(value);
        }
      }
    }
  }
}
