using System;
using System.Threading.Tasks;
using Xunit;

namespace TalkToSomeone.Tests
{
    public static class Wait
    {
        /// <summary>Waits up to 10 s for the condition, checking it every 50 ms.</summary>
        public static async Task Until(Func<Task<bool>> condition, string what = "the condition holds")
        {
            for (var end = DateTime.UtcNow.AddSeconds(10); !await condition(); await Task.Delay(50))
                Assert.True(DateTime.UtcNow < end, "timed out waiting until " + what);
        }

        public static Task Until(Func<bool> condition, string what = "the condition holds") => Until(() => Task.FromResult(condition()), what);

        /// <summary>Checks the condition on the UI thread.</summary>
        public static Task Until(Func<bool> condition, UiThread ui, string what = "the condition holds") => Until(() => ui.Run(condition), what);
    }
}
