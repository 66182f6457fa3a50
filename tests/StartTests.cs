using System.Linq;
using UnityEngine;
using Xunit;
using static Tests.Player;

namespace Tests
{
    public class StartTests
    {
        [Fact]
        public void ManagersLoadOnceAndTheBannerShows() => Isolated.Run(() =>
        {
            Launch();
            Do("tap Play", "wait 1", "tap Back", "wait 1");
            Assert.NotNull(Find("Play"));
            Assert.Single(Object.FindObjectsOfType<Zaldefen.Fruits>());
            Assert.Single(Object.FindObjectsOfType<Audio.SoundController>());
            Assert.Equal(60, Application.targetFrameRate);
            Assert.Equal(1, Said.Count(s => s.StartsWith("ad: banner")));
        });
    }
}
