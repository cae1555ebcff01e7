using FrameWork;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Monster.Tests
{
    /// <summary>The main city's own jobs: windows and pop-ups, buttons, badges, login pop-ups, notices, the
    /// marquee, the settings screen, relogin and the way back to the login scene.</summary>
    public class CityTests
    {
        [Fact]
        public void A_token_the_server_no_longer_takes_asks_to_log_in_again_and_the_confirm_goes_back_to_login()
        {
            FreshProgram.Run(Relogin);
        }

        static GameLoginView LoginView()
        {
            return Object.FindObjectOfType<GameLoginView>();
        }

        static void Relogin()
        {
            using (var server = Game.Start())
            {
                var first = Game.Login(server);
                server.Player(Game.Account).User["token_uuid"] = "signed-in-elsewhere";

                GameObject confirm = Game.Window("PopCancle");
                Assert.Equal("登录凭证失效，请联系客服", confirm.transform.Find("bg/desc").GetComponent<Text>().text);
                Assert.False(Boot.I.isReady);
                Game.Click(confirm, "bg/confirmBtn");

                GameLoginView login = null;
                Game.Until(() => (login = LoginView()) != null && login.loginBtn.activeInHierarchy, "the login view did not show again");
                Assert.True(first == null, "the main city was left");
                Program.Click(login.loginBtn);
                var city = Game.Window("MainCity");
                Assert.Equal(2, server.Commands.FindAll(c => c == "Index/User/login").Count);
                Assert.Equal("signed-in-elsewhere", HttpClient.token);
            }
        }
    }
}
