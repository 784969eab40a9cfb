/*
 * An observer subscribes its Update to a LogSubject's Notify event in the constructor and stays
 * subscribed.
 */
namespace galsafen.fw.comm
{
  public interface ILogObserver
  {
    void Update(LogItem state);
  }

  public abstract class LogObserver : ILogObserver
  {
    private LogSubject subject;

    public LogObserver(LogSubject subject)
    {
      this.subject = subject;
      subject.Notify += Update;
    }

    public abstract void Update(LogItem subjectState);
  }

}
