/*
 * Tests the ExportToExcelView pages on the running site. It chooses a list and a view in their
 * dropdowns as a browser's postbacks would, then reads the table rows and the export script the
 * part writes. Jaltefen pages build the export URL in script, and Saved pages begin with the list
 * already fixed.
 */
namespace Enterprise.Tests
{
    using System.Linq;
    using System.Text.RegularExpressions;
    using Xunit;

    /// <summary>
    /// The SoldaLor web parts on the demo site (host/www/App_Data/Site.xml)
    /// </summary>
    [Collection("site")]
    public class SoldaLorTests
    {
        /// <summary>
        /// Used as the value chosen in DrdLists; UnitsAllItems is the value chosen in DdrListViews
        /// for that list.
        /// </summary>
        private const string Units = "ef4578cc-15e0-4bb3-8b1b-5a2b3e2daf8c";

        private const string UnitsAllItems = "ff0249a6-5ca9-44a0-9d73-6c74f918e5d9";

        /// <summary>
        /// The lists that the current user may view, under the placeholder
        /// </summary>
        private static readonly string[] Lists = { "--انتخاب نمایید--", "واحدها", "پروژه ها", "ImportBExcel", "گزارش بودجه" };

        private readonly SiteFixture site;

        public SoldaLorTests(SiteFixture site)
        {
            this.site = site;
        }

        /// <summary>
        /// The cells of the rows of a table that the web part filled, by the id of the table
        /// </summary>
        private static string[][] Rows(SitePage page, string table)
        {
            // Takes the first tbody after the element with this id; if the table is missing, the
            // match fails and its empty group yields no rows. Cell text is returned still
            // HTML-encoded.
            string body = Regex.Match(page.Html, "id=\"" + table + "\".*?<tbody[^>]*>(.*?)</tbody>", RegexOptions.Singleline).Groups[1].Value;
            return Regex.Matches(body, "<tr class='hoveritem'>(.*?)</tr>")
                .Select(r => Regex.Matches(r.Groups[1].Value, "<td class='vs-Title'>(.*?)</td>").Select(c => c.Groups[1].Value).ToArray()).ToArray();
        }

        [Fact]
        public void ExportToExcelViewShowsTheChosenViewsItemsForExport()
        {
            SitePage page = SitePage.Open(this.site.Client, "ExportToExcelView.aspx");
            // Options are compared in the order the dropdown lists them, placeholder first.
            Assert.Equal(Lists, page.Options("DrdLists"));

            page = page.Choose("DrdLists", Units);
            Assert.Equal(new[] { "--انتخاب نمایید--", "همه موارد", "خلاصه" }, page.Options("DdrListViews"));

            page = page.Choose("DdrListViews", UnitsAllItems);
            string[][] shown = Rows(page, "example");
            // shown[1] is the second data row; the next check shows that cell text stays
            // HTML-encoded.
            Assert.Equal(new[] { "فنی", "12", "1397/03/20", "سارا احمدی", "مدیریت" }, shown[1]);
            Assert.Equal("R&amp;D &lt;پژوهش&gt;", shown[2][0]);
            Assert.Equal(shown, Rows(page, "dataTable1"));
            Assert.Contains("onclick=\"ExportToExcel('xlsx')\">خروجی اکسل</button>", page.Html);
        }

        [Fact]
        public void ExportToExcelViewWithASavedListOffersThatListsViews()
        {
            SitePage page = SitePage.Open(this.site.Client, "ExportToExcelViewSaved.aspx");
            // With the list fixed by the page, the views are offered on first load without
            // choosing a list.
            Assert.DoesNotContain("setshow", page.Html);
            Assert.Equal(new[] { "--انتخاب نمایید--", "همه موارد", "خلاصه" }, page.Options("DdrListViews"));

            page = page.Choose("DdrListViews", UnitsAllItems);
            Assert.Equal(3, Rows(page, "dataTable1").Length);
            Assert.Contains("var mListName = '" + Units + "';", page.Html);
        }

        [Theory]
        [InlineData("ExportToExcelView.aspx")]
        [InlineData("ExportToExcelViewJaltefen.aspx")]
        public void ThePlaceholdersShowNoTableNoButtonAndNoViews(string url)
        {
            SitePage page = SitePage.Open(this.site.Client, url).Choose("DrdLists", Units).Choose("DdrListViews", UnitsAllItems);

            // An empty value picks the placeholder option; choosing it must clear both tables and
            // the button.
            page = page.Choose("DdrListViews", string.Empty);
            Assert.Empty(Rows(page, "example"));
            Assert.Empty(Rows(page, "dataTable1"));
            Assert.DoesNotContain("showbtn", page.Html);

            // Clearing the list leaves the views dropdown with only its placeholder.
            page = page.Choose("DrdLists", string.Empty);
            Assert.Equal(new[] { "--انتخاب نمایید--" }, page.Options("DdrListViews"));
        }

        [Theory]
        [InlineData("ExportToExcelViewJaltefen.aspx")]
        [InlineData("ExportToExcelViewJaltefenSaved.aspx")]
        public void ExportToExcelViewJaltefenSendsTheViewToSharePointsExcelExport(string url)
        {
            SitePage page = SitePage.Open(this.site.Client, url);
            // On a Saved page no list is chosen here; only the views dropdown is used.
            if (!url.Contains("Saved"))
            {
                Assert.Equal(Lists, page.Options("DrdLists"));
                page = page.Choose("DrdLists", Units);
            }

            page = page.Choose("DdrListViews", UnitsAllItems);
            Assert.Contains("var strViewId = '" + UnitsAllItems + "';var mListName = '" + Units + "';", page.Html);
            // The export URL starts from the site's own base address without its trailing slash,
            // so it follows the port that SiteFixture picked.
            Assert.Contains("var url = '" + this.site.Client.BaseAddress.ToString().TrimEnd('/') + "';", page.Html);
            Assert.Contains("var qstring = url + owasr1 + mListName + owasr2 + strViewId + '}';", page.Html);
            Assert.Contains("<button onclick=\"ExportToExcel();\" type=\"button\">خروجی اکسل</button>", page.Html);
        }

        [Fact]
        public void ShowAllItemCartableShowsNothing()
        {
            SitePage page = SitePage.Open(this.site.Client, "ShowAllItemCartable.aspx");
            // Nothing may be rendered between the last div and the end of the form.
            Assert.Matches("</div>\\s*</form>", page.Html);
        }
    }
}
