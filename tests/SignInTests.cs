/*
 * Drives the login page with a fresh Browser and checks the messages for an empty user name and a
 * wrong password, and the redirect to userChk.aspx after a correct one.
 */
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
            // ClickImage posts the image button with the name/value pairs that follow it.
            browser.ClickImage("login_btn", "user_name", "", "pwd", "secret");
            Assert.Contains("请输入用户名或密码", browser.Html);
        }

        [Fact]
        public void SeededStudentSignsInAndAWrongPasswordIsRefused()
        {
            var browser = new Browser();
            browser.Get("manage/self/login.aspx");
            browser.ClickImage("login_btn", "user_name", "1001", "pwd", "wrong");
            Assert.Contains("用户名或密码有误", browser.Html);

            // The same browser can still sign in after a refused attempt.
            browser.ClickImage("login_btn", "user_name", "1001", "pwd", "123456");
            Assert.EndsWith("/manage/self/userChk.aspx", browser.Url.AbsolutePath);
        }
    }
}
