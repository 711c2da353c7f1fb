using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;

namespace DsmsWebProject.Tests
{
    /// <summary>
    /// Drives the running site as a browser would: keeps the session cookie, follows redirects,
    /// and posts a page's form back with its hidden fields and the values of its inputs.
    /// </summary>
    public class Browser
    {
        public static readonly Uri Root = new Uri(ConfigurationManager.AppSettings["baseUrl"]);
        readonly HttpClient client;
        public Uri Url = Root;
        public string Html = "";
        public HttpResponseMessage Response;

        public Browser()
        {
            client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer(), AllowAutoRedirect = true });
            client.Timeout = TimeSpan.FromMinutes(3);
        }

        public string Get(string path)
        {
            return Send(new HttpRequestMessage(HttpMethod.Get, new Uri(Url, path)));
        }

        public string Post(string path, IEnumerable<KeyValuePair<string, string>> fields)
        {
            return Post(path, new FormUrlEncodedContent(fields));
        }

        public string Post(string path, HttpContent content)
        {
            return Send(new HttpRequestMessage(HttpMethod.Post, new Uri(Url, path)) { Content = content });
        }

        string Send(HttpRequestMessage request)
        {
            Response = client.SendAsync(request).Result;
            Url = Response.RequestMessage.RequestUri;
            Html = Response.Content.ReadAsStringAsync().Result;
            return Html;
        }

        /// <summary>The current page's form fields as a browser would send them, with the given ones set.</summary>
        public List<KeyValuePair<string, string>> FormFields(params string[] nameValues)
        {
            var fields = new List<KeyValuePair<string, string>>();
            foreach (Match input in Regex.Matches(Html, @"<input\b[^>]*>", RegexOptions.IgnoreCase))
            {
                string type = Attr(input.Value, "type") ?? "text", name = Attr(input.Value, "name");
                bool isChecked = Regex.IsMatch(input.Value, @"\schecked\b", RegexOptions.IgnoreCase);
                if (name == null || type == "submit" || type == "image" || type == "file" || ((type == "checkbox" || type == "radio") && !isChecked)) continue;
                fields.Add(new KeyValuePair<string, string>(name, Attr(input.Value, "value") ?? (type == "checkbox" ? "on" : "")));
            }
            foreach (Match select in Regex.Matches(Html, @"<select\b[^>]*>(.*?)</select>", RegexOptions.IgnoreCase | RegexOptions.Singleline))
            {
                var options = Regex.Matches(select.Groups[1].Value, @"<option\b[^>]*>", RegexOptions.IgnoreCase).Cast<Match>().ToList();
                var chosen = options.FirstOrDefault(o => Regex.IsMatch(o.Value, @"\sselected\b", RegexOptions.IgnoreCase)) ?? options.FirstOrDefault();
                string name = Attr(select.Value, "name");
                if (name != null && chosen != null) fields.Add(new KeyValuePair<string, string>(name, Attr(chosen.Value, "value")));
            }
            foreach (Match area in Regex.Matches(Html, @"<textarea\b[^>]*>(.*?)</textarea>", RegexOptions.IgnoreCase | RegexOptions.Singleline))
                fields.Add(new KeyValuePair<string, string>(Attr(area.Value, "name"), WebUtility.HtmlDecode(area.Groups[1].Value)));
            for (int i = 0; i + 1 < nameValues.Length; i += 2)
            {
                fields.RemoveAll(f => f.Key == nameValues[i]);
                fields.Add(new KeyValuePair<string, string>(nameValues[i], nameValues[i + 1]));
            }
            return fields;
        }

        /// <summary>Posts the page's form back to itself, with the given name/value pairs set.</summary>
        public string Submit(params string[] nameValues)
        {
            string action = Attr(Regex.Match(Html, @"<form\b[^>]*>", RegexOptions.IgnoreCase).Value, "action");
            return Post(string.IsNullOrEmpty(action) ? Url.ToString() : action, FormFields(nameValues));
        }

        /// <summary>Clicks an image button: its x and y coordinates are posted.</summary>
        public string ClickImage(string name, params string[] nameValues)
        {
            return Submit(nameValues.Concat(new[] { name + ".x", "1", name + ".y", "1" }).ToArray());
        }

        /// <summary>Clicks a link button or raises a control's postback event.</summary>
        public string PostBack(string target, string argument = "", params string[] nameValues)
        {
            return Submit(nameValues.Concat(new[] { "__EVENTTARGET", target, "__EVENTARGUMENT", argument }).ToArray());
        }

        /// <summary>A browser signed in through the sign-in page.</summary>
        public static Browser SignIn(string user, string password)
        {
            var browser = new Browser();
            browser.Get("manage/self/login.aspx");
            browser.ClickImage("login_btn", "user_name", user, "pwd", password);
            return browser;
        }

        /// <summary>
        /// The data row of a grid that holds the text: the argument its Select button posts, and
        /// the name prefix of the inputs in that row.
        /// </summary>
        public string[] GridRow(string grid, string text)
        {
            string table = Regex.Match(Html, "<table[^>]*id=\"" + grid + "\".*?</table>", RegexOptions.Singleline).Value;
            foreach (Match row in Regex.Matches(table, @"<tr\b.*?</tr>", RegexOptions.Singleline))
                if (row.Value.Contains(text))
                    return new[] { Regex.Match(row.Value, @"Select\$\d+").Value, Regex.Match(row.Value, "name=\"(" + grid + @"\$\w+)\$").Groups[1].Value };
            throw new Exception("no row of " + grid + " holds " + text);
        }

        public static string Attr(string tag, string name)
        {
            Match m = Regex.Match(tag, @"\s" + name + @"\s*=\s*(""([^""]*)""|'([^']*)')", RegexOptions.IgnoreCase);
            return m.Success ? WebUtility.HtmlDecode(m.Groups[2].Success && m.Groups[2].Length > 0 ? m.Groups[2].Value : m.Groups[3].Value) : null;
        }
    }
}
