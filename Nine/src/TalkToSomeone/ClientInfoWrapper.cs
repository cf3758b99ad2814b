/*
 * Wraps an optional inner IClientInfoProvider, forwarding each member to it and falling back to a
 * default when it is null, and stamps returned client info with the version read once from
 * AppViewModel.
 */
using Nine.Application;
using System.Threading.Tasks;
using TalkToSomeone.ViewModels;

namespace TalkToSomeone
{
    internal class ClientInfoWrapper : IClientInfoProvider
    {
        private readonly IClientInfoProvider _provider;
        private readonly string _version = AppViewModel.Version;
        public ClientInfoWrapper(IClientInfoProvider provider)
        {
            _provider = provider;
        }

        public PlatformName Platform
        {
            get
            {
                return _provider?.Platform ?? PlatformName.Unknown;
            }
        }

        public Task<string> GetPushNotificationChannelAsync()
        {
            return _provider?.GetPushNotificationChannelAsync()
                ?? Task.FromResult<string>(null);
        }

        public async Task<ClientInfo> GetAsync()
        {
            // A null provider or a null result skips the stamping, so callers get null rather than
            // an empty ClientInfo.
            var result = _provider != null ? await _provider.GetAsync() : null;
            if (result != null)
                result.ClientVersion = _version;
            return result;
        }
    }
}
