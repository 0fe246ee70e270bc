/*
 * Tests the Excel upload web part against the running site. It builds .xlsx workbooks in memory
 * and posts them through the page's file field. It then checks the page's answer and, through
 * ExportToExcelView, the list rows that the upload produced.
 */
namespace Enterprise.Tests
{
    using System.IO;
    using System.Linq;
    using System.Text.RegularExpressions;
    using DocumentFormat.OpenXml;
    using DocumentFormat.OpenXml.Packaging;
    using DocumentFormat.OpenXml.Spreadsheet;
    using Xunit;

    /// <summary>
    /// RenveNor's VisualWebPart1, which imports an Excel file into the list BudjetLIstReport
    /// </summary>
    [Collection("site")]
    public class RenveNorTests
    {
        private readonly SiteFixture site;

        public RenveNorTests(SiteFixture site)
        {
            this.site = site;
        }

        /// <summary>
        /// A workbook of text cells in sheet1 (named as ExportToExcelView names it), and a sheet2 with the row Z-900; a null cell stands in its row with no value
        /// </summary>
        private static byte[] Workbook(params string[][] rows)
        {
            // The document is written over this stream, and the bytes are read only after the
            // using block, because disposing the document is what writes the package into the
            // stream.
            MemoryStream file = new MemoryStream();
            using (SpreadsheetDocument document = SpreadsheetDocument.Create(file, SpreadsheetDocumentType.Workbook))
            {
                WorkbookPart workbook = document.AddWorkbookPart();
                workbook.Workbook = new Workbook(new Sheets());
                // There are two sheets: first the rows given, then a second sheet with the same
                // header and one row whose code Z-900 the upload test expects never to see.
                foreach (string[][] sheetRows in new[] { rows, new[] { rows[0], new[] { "1", "Z-900" } } })
                {
                    WorksheetPart sheet = workbook.AddNewPart<WorksheetPart>();
                    sheet.Worksheet = new Worksheet(new SheetData(sheetRows.Select(r => new Row(r.Select(v => v == null ? new Cell() : new Cell { DataType = CellValues.String, CellValue = new CellValue(v) })))));
                    // The count is taken before appending, so the first sheet gets id 1 and name
                    // sheet1, and the second gets id 2 and sheet2.
                    uint number = (uint)workbook.Workbook.Sheets.ChildElements.Count + 1;
                    workbook.Workbook.Sheets.Append(new Sheet { Id = workbook.GetIdOfPart(sheet), SheetId = number, Name = "sheet" + number });
                }
            }

            return file.ToArray();
        }

        [Fact]
        public void AnUploadedWorkbooksRowsGoIntoBudjetLIstReport()
        {
            // The first row is the header; the second data row has no code, which lets the test
            // see what code the upload gives it.
            byte[] workbook = Workbook(
                new[] { "ردیف", "کد", "نوع", "شرح", "معاونت", "مدیریت", "اداره", "هزینه ای مصوب", "سرمایه ای مصوب", "مصرف هزینه ای", "مصرف سرمایه ای" },
                new[] { "1", "B-100", "جاری", "حقوق <ثابت>", "مالی", "بودجه", "اداره یک", "1000", "2000", "500", "600" },
                new[] { "2", null, "عمرانی", "ساختمان", "فنی", "عمران", "اداره دو", "3000", "4000", "700", "800" });

            // Submit prefixes SitePage.Part, so the file goes in the field
            // ctl00$Main$g_1$ctl00$FAx.
            SitePage page = SitePage.Open(this.site.Client, "VisualWebPart1.aspx").Submit("ctl00$FAx", "budget.xlsx", workbook);
            Assert.Matches("<a href='http://127.0.0.1:\\d+/ImportBExcel/FAx[A-Za-g]{3}\\d+\\.xlsx' target='_blank'>دانلود فایل</a>", page.Html);
            Assert.Contains("<tr><td>B-100</td><td>جاری</td><td>حقوق &lt;ثابت&gt;</td><td>مالی</td><td>بودجه</td><td>اداره یک</td><td>1000</td><td>2000</td><td>500</td><td>600</td></tr>", page.Html);
            // The row that had no code must show one made of A and four digits from 1 to 9; it is
            // kept to find that row again in the list.
            string code = Regex.Match(page.Html, "<tr><td>(A[1-9]{4})</td><td>عمرانی</td>").Groups[1].Value;
            Assert.NotEmpty(code);
            Assert.DoesNotContain("Z-900", page.Html);

            // The list and view chosen by these ids must begin with both uploaded rows, in sheet
            // order.
            SitePage list = SitePage.Open(this.site.Client, "ExportToExcelView.aspx").Choose("DrdLists", "62e40eeb-99df-42f5-8ac1-2ea27741f31f");
            list = list.Choose("DdrListViews", "a3d1c0de-5b7e-4c43-9a53-2f4f8e0b6c11");
            Assert.Equal(new[] { "B-100", code }, Regex.Matches(list.Html, "<tr class='hoveritem'><td class='vs-Title'>([^<]*)</td>").Select(m => m.Groups[1].Value).Take(2));
            Assert.Contains("<td class='vs-Title'>حقوق &lt;ثابت&gt;</td>", list.Html);
            Assert.Contains("<td class='vs-Title'>اداره دو</td><td class='vs-Title'>3000</td><td class='vs-Title'>4000</td><td class='vs-Title'>700</td><td class='vs-Title'>800</td></tr>", list.Html);
        }

        /// <summary>
        /// 2 * 1024 * 1024 + 1 is 2,097,153 bytes, one over 2 MB, so only the size message shows;
        /// 1,500,000 bytes is stored; a .txt file gets neither the message nor a link.
        /// </summary>
        [Theory]
        [InlineData("big.xlsx", 2 * 1024 * 1024 + 1, true, false)]
        [InlineData("budget.xlsx", 1500000, false, true)]
        [InlineData("notes.txt", 100, false, false)]
        public void OnlyAnExcelFileUnderTheSizeLimitIsStored(string name, int size, bool sizeMessage, bool stored)
        {
            SitePage page = SitePage.Open(this.site.Client, "VisualWebPart1.aspx").Submit("ctl00$FAx", name, new byte[size]);
            Assert.Equal(sizeMessage, page.Html.Contains("سایز فایل بیشتر از 2 MB می باشد."));
            Assert.Equal(stored, page.Html.Contains("دانلود فایل"));
        }
    }
}
