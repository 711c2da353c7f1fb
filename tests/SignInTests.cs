using Xunit;

namespace DsmsWebProject.Tests
{
    public class SignInTests
    {
        [Fact]
        public void EmptyUserNameAsksForTheUserName()
        {
            var browser = new Browser();
            browser.Get("manage/self/login.aspx");
            browser.ClickImage("login_btn", "user_name", "", "pwd", "secret");
            Assert.Contains("请输入用户名或密码", browser.Html);
        }
    }
}
