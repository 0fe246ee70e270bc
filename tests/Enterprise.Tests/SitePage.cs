namespace Enterprise.Tests
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using System.Net.Http;
    using System.Text.RegularExpressions;

    /// <summary>
    /// A page of the site as a browser holds it: its form goes back with the hidden fields and the chosen options
    /// </summary>
    public sealed class SitePage
    {
        /// <summary>
        /// The prefix of the names of the controls of the web part, in the zone of a page
        /// </summary>
        public const string Part = "ctl00$Main$g_1$";

        private readonly HttpClient client;

        private readonly string url;

        private SitePage(HttpClient client, string url, string html)
        {
            this.client = client;
            this.url = url;
            this.Html = html;
        }

        public string Html { get; private set; }

        public static SitePage Open(HttpClient client, string url)
        {
            // Blocks on the task; a relative url needs a BaseAddress on the client.
            return new SitePage(client, url, client.GetStringAsync(url).Result);
        }

        /// <summary>
        /// The texts of the options of a dropdown of the web part
        /// </summary>
        public List<string> Options(string name)
        {
            // If there is no such dropdown, Value is empty and the result is an empty list. The
            // name must be the first attribute, and the lazy match stops at the first </select>.
            Match select = Regex.Match(this.Html, "<select name=\"" + Regex.Escape(Part + name) + "\".*?</select>", RegexOptions.Singleline);
            // Only options whose text has no markup are matched. The texts are decoded, so "&amp;"
            // comes back as "&".
            return Regex.Matches(select.Value, "<option[^>]*>([^<]*)</option>").Select(o => WebUtility.HtmlDecode(o.Groups[1].Value)).ToList();
        }

        /// <summary>
        /// Chooses an option of a dropdown that posts back, as its onchange does
        /// </summary>
        public SitePage Choose(string name, string value)
        {
            Dictionary<string, string> form = this.Form();
            // Overrides whatever option Form() took as chosen.
            form[Part + name] = value;
            // As __doPostBack does, this names the dropdown so the server raises its change event.
            // Without it the post is a plain submit.
            form["__EVENTTARGET"] = Part + name;
            form["__EVENTARGUMENT"] = string.Empty;
            return this.Post(new FormUrlEncodedContent(form));
        }

        /// <summary>
        /// Submits the form with a file in a file field of the web part
        /// </summary>
        public SitePage Submit(string name, string fileName, byte[] content)
        {
            MultipartFormDataContent form = new MultipartFormDataContent();
            // The hidden fields, view state among them, must go along or the server will not treat
            // the post as a postback of this page.
            foreach (KeyValuePair<string, string> field in this.Form())
            {
                form.Add(new StringContent(field.Value), field.Key);
            }

            form.Add(new ByteArrayContent(content), Part + name, fileName);
            return this.Post(form);
        }

        /// <summary>
        /// What the browser posts of the form: the hidden fields and the chosen options
        /// </summary>
        private Dictionary<string, string> Form()
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            // The attributes must come in exactly this order (type, name, id, value). A hidden
            // input written any other way is not posted.
            foreach (Match hidden in Regex.Matches(this.Html, "<input type=\"hidden\" name=\"([^\"]+)\" id=\"[^\"]*\" value=\"([^\"]*)\""))
            {
                // Decoded because the browser posts the raw value, not the HTML-encoded one.
                form[hidden.Groups[1].Value] = WebUtility.HtmlDecode(hidden.Groups[2].Value);
            }

            // Every dropdown on the page is posted, not only those of the web part.
            foreach (Match select in Regex.Matches(this.Html, "<select name=\"([^\"]+)\"(.*?)</select>", RegexOptions.Singleline))
            {
                Match chosen = Regex.Match(select.Groups[2].Value, "<option selected=\"selected\" value=\"([^\"]*)\"");
                // With no selected option, the first one is posted, as a browser does. If value is
                // not the option's first attribute, the dropdown is left out.
                chosen = chosen.Success ? chosen : Regex.Match(select.Groups[2].Value, "<option value=\"([^\"]*)\"");
                if (chosen.Success)
                {
                    form[select.Groups[1].Value] = chosen.Groups[1].Value;
                }
            }

            return form;
        }

        private SitePage Post(HttpContent form)
        {
            // Always posts back to the page's own url. A failing status throws before the body is
            // read.
            HttpResponseMessage response = this.client.PostAsync(this.url, form).Result;
            response.EnsureSuccessStatusCode();
            // Callers must go on with the returned page, since it holds the new view state.
            return new SitePage(this.client, this.url, response.Content.ReadAsStringAsync().Result);
        }
    }
}
