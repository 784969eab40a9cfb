/*
 * Shows context help by turning tags into a help topic id. Tags come from the tag provider when
 * Show() is called directly or a requestShowHelp message arrives on the router, or from a single
 * caller-supplied tag; HelpTopics picks the topic and the injected help object displays its id.
 */
using System;
using System.Collections.Generic;
using Galsafen.General.Message;

namespace AppComponents.Help
{
    public class HelpService : IHelpService, IDisposable
    {
        private readonly Galsafen.Help.IHelp _help;
        private readonly IHelpTagProvider _tagProvider;
        private readonly HelpTopics _topics;
        private IDisposable _messageSubscription;

        public HelpService(Galsafen.Help.IHelp help, IHelpTagProvider helpTagProvider, HelpTopics helpTopics, IMessageRouter messageRouter)
        {
            _help = help ?? throw new ArgumentNullException("help", "help is null.");
            _tagProvider = helpTagProvider ?? throw new ArgumentNullException("helpTagProvider", "helpTagProvider is null.");
            _topics = helpTopics ?? throw new ArgumentNullException("helpTopics", "helpTopics is null.");
            if (messageRouter == null) { throw new ArgumentNullException("messageRouter"); }
            // The subscription stays active until Dispose; messages with other ids are ignored.
            _messageSubscription = messageRouter.Messages.Subscribe((message) => { if (message.MessageId == MessageId.requestShowHelp) { Show(); } });
        }

        public void Dispose()
        {
            _messageSubscription.Dispose();
        }

        public void Show()
        {
            Show(_tagProvider.GetHelpTags());
        }

        public void Show(object helpId)
        {
            Show(new[] { helpId });
        }

        private void Show(IEnumerable<object> tags)
        {
            var topic = _topics.Find(tags);
            // When no topic has all its tags among the given ones, nothing is shown and no error
            // is raised.
            if (topic == null)
            {
                return;
            }
            _help.ShowContextHelp(topic.Id);
        }
    }
}
