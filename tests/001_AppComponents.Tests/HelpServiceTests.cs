/*
 * Checks that HelpService, fed tags by a provider and messages by a router stream, asks the help
 * host to show the topic picked by the topic rules. Help records each topic id it is asked to
 * show. Tags always reports Page.Stage and Mode.Snap. Router exposes its Subject so the test
 * pushes messages by hand.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Subjects;
using AppComponents.Help;
using Galsafen.General.Message;
using Xunit;

namespace AppComponents.Tests
{
    public class HelpServiceTests
    {
        private enum Page { Camera, Stage }

        private enum Mode { Live, Snap }

        private sealed class Help : Galsafen.Help.IHelp
        {
            public List<int> Shown { get; } = new List<int>();

            public void ShowContextHelp(int topicId) => Shown.Add(topicId);
        }

        private sealed class Tags : IHelpTagProvider
        {
            public IEnumerable<object> GetHelpTags() => new object[] { Page.Stage, Mode.Snap };
        }

        private sealed class Message : IMessage
        {
            public Message(MessageId id) => MessageId = id;

            public MessageId MessageId { get; }

            public IMessageData MessageData => null;
        }

        private sealed class Router : IMessageRouter
        {
            public Subject<IMessage> Subject { get; } = new Subject<IMessage>();

            public IObservable<IMessage> Messages => Subject;
        }

        [Fact]
        public void HelpRequestShowsTheTopicOfTheFirstMatchingRule()
        {
            var rules = new TopicRules();
            // The test expects rules to be tried in the order added: the first needs both tags,
            // the second any Page value.
            rules.AddRule().And(Page.Stage).And(Mode.Snap);
            rules.AddRule().AndAny<Page>();
            // Entry 20 holds both tags but its flag is false, so the expected topic is 30, the
            // next entry with both; 10 and 40 only suit the broader rule.
            var lookup = new List<(bool, int, IEnumerable<object>)>
            {
                (true, 10, new object[] { Page.Stage }),
                (false, 20, new object[] { Page.Stage, Mode.Snap }),
                (true, 30, new object[] { Page.Stage, Mode.Snap }),
                (true, 40, new object[] { Page.Camera, Mode.Snap }),
            };
            var help = new Help();
            var router = new Router();

            using (new HelpService(help, new Tags(), new HelpTopics(lookup, rules), router))
            {
                // A message with another id comes first and is expected to show nothing, so
                // exactly one topic is recorded.
                router.Subject.OnNext(new Message(MessageId.requestAdjustDisplay));
                router.Subject.OnNext(new Message(MessageId.requestShowHelp));
            }

            Assert.Equal(new[] { 30 }, help.Shown);
        }
    }
}
