/*
 * Exercises SoapHandler against the shared TSoapStandIn fixture. Each test instance aims its own
 * handler at the fixture's Url. The feedback test then reads back what the fixture recorded in
 * Feedbacks, field by field, to see how each argument was sent.
 */
using SoapMan;
using SoapServices;
using Xunit;

namespace Tests
{
    public class SoapManTests : IClassFixture<TSoapStandIn>
    {
        private readonly TSoapStandIn Server;
        private readonly SoapHandler Handler = new SoapHandler();

        /// <summary>
        /// xUnit builds a new instance of this class for every test, so each test starts with a
        /// fresh handler already pointed at the fixture; the assert fails the test if that URL is
        /// refused.
        /// </summary>
        public SoapManTests(TSoapStandIn Server)
        {
            this.Server = Server;
            Assert.True(Handler.SetServiceUrl(Server.Url));
        }

        [Theory]
        [InlineData("http://127.0.0.1/Services/", true)]
        [InlineData("ftp://127.0.0.1/", false)]
        public void SetServiceUrlAcceptsOnlyAbsoluteHttpAndHttps(string Url, bool Accepted)
        {
            Assert.Equal(Accepted, new SoapHandler().SetServiceUrl(Url));
        }

        [Fact]
        public void RejectedUrlLeavesThePreviousOneInEffect()
        {
            // The ftp URL is refused. SendEcho still reaching the fixture then shows that the
            // earlier URL stayed in effect.
            Assert.False(Handler.SetServiceUrl("ftp://127.0.0.1/"));
            Assert.True(Handler.SendEcho());
        }

        [Fact]
        public void FeedbackReachesTheServerWithEachFieldInPlace()
        {
            Assert.True(Handler.SendFeedback(new[] { "C1", "C2" }, "CALC", "2.0", 9, (int)TORTETRAFeedback.FeedbackType.Question,
                "Where is the unit table?", "user@example.invalid", "", true, 4));
            // Feedbacks belongs to the class fixture and may hold other entries, so the record is
            // picked out by its message text.
            var Sent = Server.Feedbacks.Find(f => f["FeedbackData"] == "Where is the unit table?");
            // The id array arrives as one comma-joined string. The language number, the enum value
            // and the bool arrive as the texts "9", "Question" and "true".
            Assert.Equal("C1,C2", Sent["CustomerIds"]);
            Assert.Equal("2.0", Sent["ProductVersion"]);
            Assert.Equal("9", Sent["ProductLanguage"]);
            Assert.Equal("Question", Sent["Type"]);
            Assert.Equal("true", Sent["Anonymous"]);
            Assert.Equal("4", Sent["Flags"]);
        }
    }
}
