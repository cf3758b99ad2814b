/*
 * Checks that an AppState started over memory storage through FakeHost creates the default profile
 * for the account, with its user id, the messaging config's default language and random pairing.
 */
using System;
using System.Threading.Tasks;
using Nine.Service;
using Nine.Transport;
using Xunit;

namespace TalkToSomeone.Tests
{
    public class AppStateTests
    {
        [Fact]
        public async Task AppStateOverMemoryStorageHasTheDefaultProfile()
        {
            using (var ui = new UiThread())
            {
                var account = new Account("user1", AuthenticationToken.Basic("user1", "secret", "Guest"));
                var options = new ClientOptions("http://127.0.0.1:9/api/") { UseMemoryStorage = true };
                var config = new Nine.Service.Messaging.MessagingConfig();

                // The state is disposed in the finally block before the UI thread goes, so a
                // failed assert still releases it.
                var state = await new FakeHost().Start(ui, account, options, config);
                try
                {
                    Assert.Equal("user1", state.Profile.Data.UserId);
                    Assert.Equal(config.DefaultLanguage, state.Profile.Data.Language);
                    Assert.Equal(PairingMode.Random, state.Profile.Data.PairingMode);
                }
                finally
                {
                    state.Dispose();
                }
            }
        }
    }
}
