/*
 * Tests the commodity add and edit pages, the department image upload handler, the chunked upload
 * page and a set of pages that must simply open. The commodity tests post whole forms through
 * Browser.Submit and check the list paging and deletion against tb_Commodity. The upload tests
 * post multipart or raw octet-stream bodies and read the stored files back by the URLs the handler
 * answers. Names carry the suffix U so each run's rows and files are its own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using DsmsWebProject.common;
using Xunit;

namespace DsmsWebProject.Tests
{
    /// <summary>Commodities, the upload handlers and the pages whose code does nothing yet.</summary>
    public class UploadAndCommodityTests
    {
        /// <summary>
        /// Drops the leading nine digits of the tick count so names stay short but differ per run.
        /// </summary>
        static readonly string U = DateTime.Now.Ticks.ToString().Substring(9);

        /// <summary>
        /// Returns the commodity form's name/value pairs, ending with Button1 so the save handler
        /// runs.
        /// </summary>
        static string[] Commodity(string name)
        {
            return new[] { "CommodityName", name, "ShortName", "简" + name, "ProducePlace", "北京", "Unit", "箱", "Specs", "10kg", "PassNumber", "P1", "PassList", "L1", "Remark", "", "Button1", "保存" };
        }

        [Fact]
        public void CommodityAddListsPagesAndDeletes()
        {
            var browser = new Browser();
            browser.Get("manage/wmsBasic/Commodity_add.aspx");
            string supplier = SqlServerHelper.RunSqlReturn("select id from tb_Company where CompanyType='供应商'");
            Assert.Contains("<option value=\"" + supplier + "\">示例供应商</option>", browser.Html);
            // Empty names must stop the save, and the message must appear inside the validation
            // summary div.
            string empty = browser.Submit(Commodity("").Concat(new[] { "ShortName", "" }).ToArray());
            Assert.Contains("请输入商品名称", Regex.Match(empty, "id=\"ValidationSummary1\".*?</div>", RegexOptions.Singleline).Value);

            // Six saves push the oldest of them off the first page of the list, which shows the
            // newest first.
            for (int i = 1; i <= 6; i++)
            {
                browser.Get("Commodity_add.aspx");
                browser.Submit(Commodity("商品" + U + "-" + i));
            }
            browser.Get("Commodity_add.aspx");
            string newest = SqlServerHelper.RunSqlReturn("select id from tb_Commodity where CommodityName='商品" + U + "-6'");
            Assert.Matches("<a href=\"Commodity_open.aspx\\?id=" + newest + "\"[^>]*>商品" + U + "-6</a>", browser.Html);
            Assert.DoesNotContain("商品" + U + "-1<", browser.Html);
            // "Page$2" is the GridView postback argument for its second page.
            browser.PostBack("GridView1", "Page$2");
            Assert.Contains("商品" + U + "-1<", browser.Html);
            // Returning to page 1 first makes row 0 of the delete the newest commodity.
            browser.PostBack("GridView1", "Page$1");
            browser.PostBack("GridView1", "Delete$0");
            Assert.Equal("0", SqlServerHelper.RunSqlReturn("select count(*) from tb_Commodity where id=" + newest));
        }

        [Fact]
        public void CommodityOpenShowsAndSavesOneCommodity()
        {
            SqlServerHelper.ExecuteCmd("insert into tb_Commodity(CommodityName,ShortName,ProducePlace,Unit,Specs,PassNumber,PassList,CompanyId,Remark) values('开" + U + "','简','上海','件','1','P','L','1','备')");
            string id = SqlServerHelper.RunSqlReturn("select id from tb_Commodity where CommodityName='开" + U + "'");
            var browser = new Browser();
            browser.Get("manage/wmsBasic/Commodity_open.aspx?id=" + id);
            Assert.Contains("value=\"上海\"", browser.Html);
            // The pattern accepts either order of the id and onclick attributes.
            Assert.Matches("id=\"Button2\"[^>]*onclick=\"window.close\\(\\);\"|onclick=\"window.close\\(\\);\"[^>]*id=\"Button2\"", browser.Html);
            // Only ProducePlace changes; the other fields keep the values the page filled in.
            browser.Submit("ProducePlace", "广州", "Button1", "保存");
            Assert.Contains("您已经修改成功", browser.Html);
            Assert.Equal("广州", SqlServerHelper.RunSqlReturn("select ProducePlace from tb_Commodity where id=" + id));
        }

        [Fact]
        public void DepartmentImagesAreUploadedListedAndDeleted()
        {
            var browser = Browser.SignIn("1001", "123456");
            // From /manage/self the relative path reaches /manage/dept.
            browser.Get("../dept/deptUploadFile.aspx?deptNo=7");
            Assert.Contains("value=\"7\"", browser.Html);
            Assert.Contains("deptUploadFileHandler.ashx?fnc=", browser.Html);

            // A missing fnc and a non-numeric deptNo get the same refusal.
            Assert.Equal("发送的请求不合法!", browser.Get("deptUploadFileHandler.ashx?deptNo=7"));
            Assert.Equal("发送的请求不合法!", browser.Get("deptUploadFileHandler.ashx?fnc=get&deptNo=7a"));

            var multipart = new MultipartFormDataContent();
            multipart.Add(new ByteArrayContent(Encoding.ASCII.GetBytes("image-one")), "file", "a.jpg");
            // The handler answers "name|url" for each stored image.
            string[] first = browser.Post("deptUploadFileHandler.ashx?fnc=add&deptNo=7", multipart).Split('|');
            var octets = new ByteArrayContent(Encoding.ASCII.GetBytes("image-two"));
            octets.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/octet-stream");
            // A raw octet-stream body is accepted as well as a multipart file.
            string[] second = browser.Post("deptUploadFileHandler.ashx?fnc=add&deptNo=7", octets).Split('|');

            // The list joins each image's "name|url" with "@" in upload order.
            Assert.Equal(first[0] + "|" + first[1] + "@" + second[0] + "|" + second[1], browser.Get("deptUploadFileHandler.ashx?fnc=get&deptNo=7"));
            Assert.Equal("image-one", browser.Get(first[1]));
            // The absolute path reaches the same handler; a delete answers "ok" once and "nok"
            // when the image is already gone.
            Assert.Equal("ok", browser.Get("/manage/dept/deptUploadFileHandler.ashx?fnc=del&deptNo=7&imgUrl=" + Uri.EscapeDataString(first[1])));
            Assert.Equal("nok", browser.Get("deptUploadFileHandler.ashx?fnc=del&deptNo=7&imgUrl=" + Uri.EscapeDataString(first[1])));
            Assert.Equal(second[0] + "|" + second[1], browser.Get("deptUploadFileHandler.ashx?fnc=get&deptNo=7"));

            // an image sent in two chunks is one file and one row; later chunks send the name chunk 0 answered
            Func<string, string, string> chunk = (query, text) =>
            {
                var part = new ByteArrayContent(Encoding.ASCII.GetBytes(text));
                part.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/octet-stream");
                // Department 9 keeps this image apart from department 7's list.
                return browser.Post("deptUploadFileHandler.ashx?fnc=add&deptNo=9&" + query, part);
            };
            string[] whole = chunk("chunk=0&name=b.jpg", "part-one,").Split('|');
            // Chunk 1 sends back the name chunk 0 answered and gets the same answer, so its bytes
            // go into the same file.
            Assert.Equal(whole[0] + "|" + whole[1], chunk("chunk=1&name=" + whole[0], "part-two"));
            Assert.Equal(whole[0] + "|" + whole[1], browser.Get("deptUploadFileHandler.ashx?fnc=get&deptNo=9"));
            Assert.Equal("part-one,part-two", browser.Get(whole[1]));
        }

        [Fact]
        public void ChunkedUploadIsWrittenWhole()
        {
            string name = "chunks" + U + ".txt";
            Func<Browser, int, string, string> post = (browser, chunk, text) =>
            {
                var content = new ByteArrayContent(Encoding.ASCII.GetBytes(text));
                content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/octet-stream");
                return browser.Post("/examples/Upload.aspx?chunk=" + chunk + "&name=" + name, content);
            };
            // without a sign-in nothing is stored
            var anonymous = new Browser();
            // The refusal text comes back, and the later 404 shows nothing was written.
            Assert.Contains("登录信息已过期或无效", post(anonymous, 0, "first,"));
            anonymous.Get("/uploadFile/" + name);
            Assert.Equal(System.Net.HttpStatusCode.NotFound, anonymous.Response.StatusCode);

            var signedIn = Browser.SignIn("1001", "123456");
            Action<int, string> send = (chunk, text) =>
            {
                // Each chunk answers the file name as plain text.
                Assert.Equal(name, post(signedIn, chunk, text).Trim());
                Assert.Equal("text/plain", signedIn.Response.Content.Headers.ContentType.MediaType);
            };
            send(0, "first,");
            send(1, "second");
            Assert.Equal("first,second", signedIn.Get("/uploadFile/" + name));
            // a second, shorter file under the same name starts the file anew
            send(0, "new");
            // If chunk 0 only wrote over the start of the old file, the page would read
            // "newst,second" instead.
            Assert.Equal("new", signedIn.Get("/uploadFile/" + name));
        }

        [Fact]
        public void StudentUploadPageAndTheBlankPagesOpen()
        {
            var browser = Browser.SignIn("1001", "123456");
            // The page echoes studentNo into its form.
            browser.Get("../student/studentUploadFile.aspx?studentNo=12");
            Assert.Contains("value=\"12\"", browser.Html);

            var pages = new List<string>();
            // WebForm1 to WebForm11 in YJWLOut plus three pages in YJWLIn must each answer success
            // and contain form1.
            for (int i = 1; i <= 11; i++) pages.Add("/manage/YJWLOut/WebForm" + i + ".aspx");
            pages.AddRange(new[] { "/manage/YJWLIn/WebForm1.aspx", "/manage/YJWLIn/WebForm2.aspx", "/manage/YJWLIn/WebForm10.aspx" });
            foreach (string page in pages)
            {
                browser.Get(page);
                Assert.True(browser.Response.IsSuccessStatusCode, page);
                Assert.Contains("id=\"form1\"", browser.Html);
            }
        }
    }
}
