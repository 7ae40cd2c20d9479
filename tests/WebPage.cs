/*
 * Acts as a small browser for WebForms pages and as a database helper for tests. Open starts a
 * session with its own cookie container. Get, PostBack and Click each return a new WebPage on that
 * client, and Load fills its Url, Body and Fields from the form controls a browser would submit.
 * PostBack copies Fields before applying changes, so a loaded page never changes and can be posted
 * from again. Name, Value, Messages and Rows read the HTML by regex, and Sql runs statements on
 * the test database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Npgsql;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Web.Tests
{
    /// <summary>A page as a browser holds it: its form fields, posted back with an event target.</summary>
    public class WebPage
    {
        /// <summary>
        /// The base for relative paths while a page has no URL yet.
        /// </summary>
        public const string Host = "http://127.0.0.1:8080/";
        /// <summary>
        /// The PostgreSQL connection used by Sql and copied into ERP_CONNECTION by the quote tests.
        /// </summary>
        public const string Connection = "Host=127.0.0.1;Port=5433;Database=erp;Username=postgres";
        /// <summary>
        /// Tag-level patterns: inputs alone, and selects and textareas with their contents;
        /// Singleline lets the contents span lines.
        /// </summary>
        private static readonly Regex Input = new Regex(@"<input\b[^>]*>", RegexOptions.IgnoreCase);
        private static readonly Regex Select = new Regex(@"<select\b[^>]*>(.*?)</select>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private static readonly Regex Textarea = new Regex(@"<textarea\b[^>]*>(.*?)</textarea>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        /// <summary>
        /// Shared by every page of one session, so its cookies go with each request.
        /// </summary>
        private readonly HttpClient client;

        public string Url { get; private set; }
        public string Html { get; private set; }
        public byte[] Body { get; private set; }
        public Dictionary<string, string> Fields { get; } = new Dictionary<string, string>();

        private WebPage(HttpClient client)
        {
            this.client = client;
        }

        /// <summary>Opens the page in a new browser session.</summary>
        public static WebPage Open(string path)
        {
            // A fresh cookie container makes this a new session, separate from other open pages.
            WebPage page = new WebPage(new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() }));
            return page.Get(path);
        }

        /// <summary>Another page in the same session.</summary>
        public WebPage Get(string path)
        {
            WebPage page = new WebPage(client);
            // Resolves the path against the current page's URL, or against Host on the first
            // request.
            page.Load(client.GetAsync(new Uri(new Uri(Url ?? Host), path)).Result);
            return page;
        }

        /// <summary>Posts the form back as __doPostBack(target, argument) does, with the given fields changed.</summary>
        public WebPage PostBack(string target, string argument = "", Dictionary<string, string> changes = null, string fileField = null, string fileName = null, byte[] file = null)
        {
            // Works on a copy, so this page's Fields stay as loaded.
            Dictionary<string, string> fields = new Dictionary<string, string>(Fields);
            foreach (KeyValuePair<string, string> change in changes ?? new Dictionary<string, string>())
            {
                // A null value drops the field, as an unchecked box would be left out.
                if (change.Value == null) fields.Remove(change.Key);
                else fields[change.Key] = change.Value;
            }
            // Set after the changes, so the event fields always win.
            fields["__EVENTTARGET"] = target;
            fields["__EVENTARGUMENT"] = argument;
            HttpContent content;
            // With a file, the form is sent as multipart, each field a string part and the file
            // under fileField with fileName; otherwise it is URL-encoded.
            if (file != null)
            {
                MultipartFormDataContent form = new MultipartFormDataContent();
                foreach (KeyValuePair<string, string> f in fields) form.Add(new StringContent(f.Value), f.Key);
                form.Add(new ByteArrayContent(file), fileField, fileName);
                content = form;
            }
            else
                content = new FormUrlEncodedContent(fields);
            WebPage page = new WebPage(client);
            // Posts to the page's own URL, as a WebForms form does; the response becomes a new
            // page.
            page.Load(client.PostAsync(Url, content).Result);
            return page;
        }

        /// <summary>Clicks the submit button whose name ends with the id.</summary>
        public WebPage Click(string id, Dictionary<string, string> changes = null)
        {
            Dictionary<string, string> all = new Dictionary<string, string>(changes ?? new Dictionary<string, string>());
            // WebForms treats a submit button as clicked when its name is in the posted form, so
            // the event target stays empty.
            all[Name(id)] = "x";
            return PostBack("", "", all);
        }

        /// <summary>Field changes by control id: Set("txtA", "1", "txtB", "2").</summary>
        public Dictionary<string, string> Set(params string[] idValues)
        {
            var changes = new Dictionary<string, string>();
            // Arguments come in id, value pairs; an odd count makes the last value index fall
            // outside the array.
            for (int i = 0; i < idValues.Length; i += 2) changes[Name(idValues[i])] = idValues[i + 1];
            return changes;
        }

        /// <summary>The full form name of a control id.</summary>
        public string Name(string id)
        {
            // Finds the first name attribute, or __doPostBack call with a plain or &#39;-encoded
            // quote, whose value ends in $ plus the id, and returns that whole name.
            Match m = Regex.Match(Html, "(?:name=\"|__doPostBack\\(&#39;|__doPostBack\\(')([^\"&']*\\$" + Regex.Escape(id) + ")[\"&']");
            Assert.True(m.Success, "no control " + id);
            return m.Groups[1].Value;
        }

        /// <summary>The value an input shows, enabled or not.</summary>
        public string Value(string id)
        {
            // Takes the first input whose id ends in _ plus the given id; with no match or no
            // value attribute the result is an empty string.
            return Attr(Regex.Match(Html, "<input[^>]*id=\"[^\"]*_" + Regex.Escape(id) + "\"[^>]*>").Value, "value") ?? "";
        }

        /// <summary>The texts of the page's alert() messages.</summary>
        public List<string> Messages => Regex.Matches(Html, @"alert\((""(?:[^""\\]|\\.)*"")\)").Cast<Match>()
            .Select(m => JsonConvert.DeserializeObject<string>(m.Groups[1].Value)).ToList();

        /// <summary>The cell texts of each data row of a table.</summary>
        public List<string[]> Rows(string tableId)
        {
            // Takes the first table whose id contains tableId; the lazy match stops at the first
            // </table>.
            Match table = Regex.Match(Html, "<table[^>]*id=\"[^\"]*" + Regex.Escape(tableId) + "\"[^>]*>(.*?)</table>", RegexOptions.Singleline);
            // Skips rows holding a nested table or the gtFilter row, strips and decodes cell
            // markup, and keeps only rows with more than one td cell, which drops header rows of
            // th cells and single-cell rows.
            return Regex.Matches(table.Groups[1].Value, "<tr[^>]*>(.*?)</tr>", RegexOptions.Singleline).Cast<Match>()
                .Where(r => !r.Groups[1].Value.Contains("<table") && !r.Value.Contains("gtFilter"))
                .Select(r => Regex.Matches(r.Groups[1].Value, "<td[^>]*>(.*?)</td>", RegexOptions.Singleline).Cast<Match>()
                    .Select(c => WebUtility.HtmlDecode(Regex.Replace(c.Groups[1].Value, "<[^>]*>", "")).Trim()).ToArray())
                .Where(cells => cells.Length > 1).ToList();
        }

        private void Load(HttpResponseMessage response)
        {
            // The URI of the request that produced the response; later Get and PostBack calls use
            // it as their base.
            Url = response.RequestMessage.RequestUri.ToString();
            Body = response.Content.ReadAsByteArrayAsync().Result;
            // Read as bytes first, so a binary response stays available in Body.
            Html = System.Text.Encoding.UTF8.GetString(Body);
            // Fails with the URL, status and body when the status is not a success.
            Assert.True(response.IsSuccessStatusCode, Url + " " + response.StatusCode + "\n" + Html);
            foreach (Match m in Input.Matches(Html))
            {
                string tag = m.Value;
                string name = Attr(tag, "name"), type = (Attr(tag, "type") ?? "text").ToLower();
                // Skips what a browser would not send: unnamed controls, disabled ones, buttons
                // and file inputs.
                if (name == null || tag.Contains("disabled=") || type == "submit" || type == "button" || type == "file") continue;
                // Checkboxes and radios are sent only when checked.
                if ((type == "checkbox" || type == "radio") && !tag.Contains("checked=")) continue;
                // A checked checkbox without a value sends on, as browsers do.
                Fields[name] = Attr(tag, "value") ?? (type == "checkbox" ? "on" : "");
            }
            foreach (Match m in Select.Matches(Html))
            {
                string open = Regex.Match(m.Value, "<select[^>]*>").Value;
                string name = Attr(open, "name");
                if (name == null || open.Contains("disabled=")) continue;
                // The selected option, or the first option when none is marked.
                Match option = Regex.Match(m.Groups[1].Value, "<option[^>]*selected=[^>]*>");
                if (!option.Success) option = Regex.Match(m.Groups[1].Value, "<option[^>]*>");
                if (option.Success) Fields[name] = Attr(option.Value, "value") ?? "";
            }
            foreach (Match m in Textarea.Matches(Html))
            {
                string name = Attr(m.Value, "name");
                // Textarea content is HTML-decoded to the text a browser would post.
                if (name != null) Fields[name] = WebUtility.HtmlDecode(m.Groups[1].Value);
            }
        }

        private static string Attr(string tag, string name)
        {
            // Matches only a double-quoted attribute preceded by whitespace, ignoring case; the
            // value is HTML-decoded, and null means the attribute is absent.
            Match m = Regex.Match(tag, "\\s" + name + "=\"([^\"]*)\"", RegexOptions.IgnoreCase);
            return m.Success ? WebUtility.HtmlDecode(m.Groups[1].Value) : null;
        }

        /// <summary>Runs a statement on the test database; returns the first column of each row.</summary>
        public static List<string> Sql(string sql, params object[] values)
        {
            // A new connection for each call, with no transaction, so each statement takes effect
            // on its own.
            using (NpgsqlConnection connection = new NpgsqlConnection(Connection))
            {
                connection.Open();
                using (NpgsqlCommand command = new NpgsqlCommand(sql, connection))
                {
                    // Values bind to @p0, @p1 and so on, in order.
                    for (int i = 0; i < values.Length; i++) command.Parameters.AddWithValue("p" + i, values[i]);
                    List<string> result = new List<string>();
                    using (NpgsqlDataReader reader = command.ExecuteReader())
                        while (reader.Read()) result.Add(reader.IsDBNull(0) ? null : Convert.ToString(reader.GetValue(0), System.Globalization.CultureInfo.InvariantCulture).Trim());
                    return result;
                }
            }
        }
    }
}
