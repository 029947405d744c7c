using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Xunit;

// The tests share one site and one database: they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Site.Tests
{
    /// <summary>A browser session against the site that run.sh started on 127.0.0.1:8080.</summary>
    public class Site
    {
        public const string AdminName = "admin", AdminPassword = "admin123";
        private readonly HttpClient client;
        public Uri LastUri { get; private set; }
        public CookieContainer Cookies { get; } = new CookieContainer();

        public Site()
        {
            client = new HttpClient(new HttpClientHandler { CookieContainer = Cookies }) { BaseAddress = new Uri("http://127.0.0.1:8080") };
        }

        /// <summary>Runs SQL on the site's database (run.sh's role and database) through psql.</summary>
        public static void Sql(string sql)
        {
            var psql = new ProcessStartInfo("psql", "-qX -v ON_ERROR_STOP=1 -h 127.0.0.1 -U ralvevan -d ralvevan") { UseShellExecute = false, RedirectStandardInput = true };
            psql.EnvironmentVariables["PGPASSWORD"] = "ralvevan";
            using (var p = Process.Start(psql))
            {
                p.StandardInput.Write(sql);
                p.StandardInput.Close();
                p.WaitForExit();
                if (p.ExitCode != 0) throw new InvalidOperationException("psql failed on " + sql);
            }
        }

        public string Get(string url)
        {
            return Read(client.GetAsync(url).Result);
        }

        /// <summary>Posts a form as a browser would, with the antiforgery token of the page it was on.</summary>
        public string Post(string url, string formPage, params string[] fields)
        {
            var values = new List<KeyValuePair<string, string>> { Field("__RequestVerificationToken", Match(formPage, "name=\"__RequestVerificationToken\" type=\"hidden\" value=\"([^\"]+)\"")) };
            for (int i = 0; i < fields.Length; i += 2) values.Add(Field(fields[i], fields[i + 1]));
            return Read(client.PostAsync(url, new FormUrlEncodedContent(values)).Result);
        }

        /// <summary>Posts a multipart form; a field whose value starts with "file:" is sent as a file of that name, holding its name.</summary>
        public string PostFiles(string url, string formPage, params string[] fields)
        {
            var content = new MultipartFormDataContent { { new StringContent(Match(formPage, "name=\"__RequestVerificationToken\" type=\"hidden\" value=\"([^\"]+)\"")), "__RequestVerificationToken" } };
            for (int i = 0; i < fields.Length; i += 2)
            {
                if (fields[i + 1].StartsWith("file:")) content.Add(new StringContent(fields[i + 1].Substring(5)), fields[i], fields[i + 1].Substring(5));
                else content.Add(new StringContent(fields[i + 1]), fields[i]);
            }
            return Read(client.PostAsync(url, content).Result);
        }

        /// <summary>Signs in through the sign-in page, answering its sum.</summary>
        public string Login(string user = AdminName, string password = AdminPassword, bool rightCaptcha = true)
        {
            string page = Get("/Account/Login");
            var sum = Regex.Match(page, @"(\d+) \+ (\d+) = \?");
            int answer = int.Parse(sum.Groups[1].Value) + int.Parse(sum.Groups[2].Value) + (rightCaptcha ? 0 : 1);
            return Post("/Account/Login", page, "username", user, "password", password, "CaptchaInputText", answer.ToString());
        }

        public static string Match(string text, string pattern)
        {
            var m = Regex.Match(text, pattern);
            if (!m.Success) throw new InvalidOperationException("No match for " + pattern);
            return WebUtility.HtmlDecode(m.Groups[1].Value);
        }

        private static KeyValuePair<string, string> Field(string name, string value) => new KeyValuePair<string, string>(name, value);

        private string Read(HttpResponseMessage response)
        {
            LastUri = response.RequestMessage.RequestUri;
            return response.Content.ReadAsStringAsync().Result;
        }
    }
}
