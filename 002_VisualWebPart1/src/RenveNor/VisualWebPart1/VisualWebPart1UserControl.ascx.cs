/*
 * Imports an uploaded Excel workbook into a SharePoint list. On postback, Page_Load passes the
 * posted file to FileSize, which checks its size and extension and calls uploadIDCartNew to copy
 * it through a local temp folder into a document library. The new item's URL is left in Literal1.
 * Page_Load then reads that URL back, and FetchSheet parses Sheet1 with the Open XML SDK,
 * upserting one list item per data row keyed on Title and returning an HTML table. Elevated web
 * objects come from GetElevatedWeb, and each caller disposes their site.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using System.IO;
using Microsoft.SharePoint;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using System.Data;
using System.Linq;
using System.Collections.Generic;
using System.Text;



namespace RenveNor.VisualWebPart1
{
    public partial class VisualWebPart1UserControl : UserControl
    {
        /// <summary>
        /// Shared by GetRandomString only; GetRandomPassword creates its own Random on each call.
        /// </summary>
        private static Random random = new Random();
        public static class GlobalConstants
        {
            /// <summary>
            /// Each upload is first written here on the web server's disk, so the folder must exist
            /// and be writable by the process serving the page.
            /// </summary>
            public const string TempFolder = @"C:\UploadTemp\";
          
        }
        /// <summary>
        /// ایجاد رشته تصادقی
        /// </summary>
        /// <param name="length">Random Pass Length</param>
        /// <returns>Random Pass</returns>
        public static string GetRandomPassword(int length)
        {
            // Builds length characters, each picked from the 14 letters below; with length 3 this
            // gives strings such as "aFb", which Page_Load uses as a file name suffix.
            StringBuilder sb = new StringBuilder();
            string chars = "ABSDEFGabcdefg";
            Random rnd = new Random();
            for (int i = 0; i < length; i++)
            {
                int x = rnd.Next(chars.Length);
                sb.Append(chars[x]);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Reopens the given web under elevated privileges. The delegate builds a new SPSite from
        /// the site ID and assigns the result to the captured web parameter, so the returned object
        /// carries elevated rights. AllowUnsafeUpdates is set so writes through it are not rejected
        /// by SharePoint's request validation. The caller owns the new SPSite and disposes it
        /// through web.Site.
        /// </summary>
        public static SPWeb GetElevatedWeb(SPWeb web)
        {
            SPSecurity.RunWithElevatedPrivileges(delegate()
            {
                web = new SPSite(web.Site.ID).OpenWeb(web.ID);
                web.AllowUnsafeUpdates = true;
            });

            return web;
        }
        /// <summary>
        /// Saves the posted file to the temp folder, adds it to documentLibraryName, overwriting
        /// any file of the same name, and returns the new list item's ID, or 0 when no file name
        /// was posted.
        /// </summary>
        public int uploadIDCartNew(FileUpload inputFile2, string NoFile, string CodeDaftar, string documentLibraryName)
        {
            int retValue = 0;

            SPWeb EleWeb = GetElevatedWeb(SPContext.Current.Web);

            string tempPath = "";
            string fn = inputFile2.FileName;
            if (fn != "")
            {
                // ایجاد یک شماره صفحه برای فایل مشخص الکترونیکی
                System.DateTime nowTime = System.DateTime.Now;
                // The stored name is NoFile, then the hour, second and minute of the current time
                // without padding, then CodeDaftar, then the extension. For NoFile "FAxabc",
                // 9:30:05, CodeDaftar "1234" and "data.xlsx", it is "FAxabc95301234.xlsx". Names
                // not containing .xlsx keep only their last four characters, such as ".xls".
                string fileName = (fn.ToLower().Contains(".xlsx"))
                    ? NoFile + nowTime.Hour + nowTime.Second + nowTime.Minute + CodeDaftar + fn.Substring(fn.Length - 5, 5)
                    : NoFile + nowTime.Hour + nowTime.Second + nowTime.Minute + CodeDaftar + fn.Substring(fn.Length - 4, 4);

                tempPath = GlobalConstants.TempFolder + fileName;

                inputFile2.PostedFile.SaveAs(tempPath);

                // Stops before touching the library if the save left no file on disk.
                if (!System.IO.File.Exists(tempPath))
                    throw new FileNotFoundException("File not found.", tempPath);

                // Get a reference to the folder
                SPFolder myLibrary = EleWeb.Folders[documentLibraryName];
                // A library file with the same generated name is overwritten rather than rejected.
                bool replaceExistingFiles = true;

                // The temp file is read back as a stream, which is closed right after Files.Add so
                // the deletes below can remove it.
                FileStream fileStream = File.OpenRead(tempPath);
                SPFile spfile = myLibrary.Files.Add(fileName, fileStream, replaceExistingFiles);
                fileStream.Close();


                // FileSize uses this item ID to look the item up, delete it later and link to it.
                retValue = spfile.ListItemAllFields.ID;
                myLibrary.Update();

                // Cleanup removes both the original upload name and the generated name from the
                // temp folder. Any failure here is ignored, so a leftover temp file does not fail
                // the upload.
                try
                {
                    if (System.IO.File.Exists(Path.Combine(GlobalConstants.TempFolder, fn)))
                    {
                        File.Delete(Path.Combine(GlobalConstants.TempFolder, fn));
                    }
                    if (System.IO.File.Exists(Path.Combine(GlobalConstants.TempFolder, fileName)))
                    {
                        File.Delete(Path.Combine(GlobalConstants.TempFolder, fileName));
                    }
                }
                catch { }
            }

            // Disposes the SPSite opened by GetElevatedWeb; this also runs when no file name was
            // posted.
            EleWeb.Site.Dispose();


            return retValue;
        }
        /// <summary>
        /// Validates the posted file and, for .xls or .xlsx files within maxFileSize megabytes,
        /// uploads it and links it on the form. Each path returns an empty string; results are
        /// reported through messageLiteral and Literal1 instead.
        /// </summary>
        public string FileSize(FileUpload FileUpload1, int maxFileSize, string NameFile, Literal messageLiteral, string documentLibraryName, string isnew)
        {
            int size = FileUpload1.PostedFile.ContentLength;//  بدست آوردن سایز فایلی که آپلود میشود

            #region حداکثر سایز فایل قابل آپلود
            // The limit is in megabytes: maxFileSize 2 allows up to 2 * 1024 * 1024 = 2,097,152
            // bytes, and a larger file only gets a message.
            if (size > maxFileSize * 1024 * 1024)
            {
                messageLiteral.Text = "سایز فایل بیشتر از " + maxFileSize + " MB می باشد.";
            }
            #endregion
            else
            {
                string fileName = FileUpload1.FileName;
                string fileExtension = Path.GetExtension(fileName);
                fileExtension = fileExtension.ToLower();
                string[] excelExtensions = new string[2] { ".xls", ".xlsx" };
                // The loop only matches the extension. On a match it performs the whole upload and
                // returns; other extensions fall through without any message.
                for (int i = 0; i < excelExtensions.Length; i++)
                {
                    if (fileExtension != excelExtensions[i]) continue;

                    // Unlike the upload itself, the list lookup, delete and update below go
                    // through the current user's web, not the elevated one.
                    SPWeb EleWeb = SPContext.Current.Web;
                    Random random = new Random();

                    // A code from 100 to 8999 that is placed into the generated file name between
                    // the time and the extension.
                    int MyCode = random.Next(100, 9000);

                    // Builds the library URL from the web URL and the library name, such as the
                    // web URL plus "/ImportBExcel/" when called from Page_Load.
                    SPList myList = EleWeb.GetList(EleWeb.Url + "/" + documentLibraryName + "/");

                    // این آپلود فایل هست
                    int id = uploadIDCartNew(FileUpload1, NameFile, MyCode.ToString(), documentLibraryName);


                    SPListItem item = null;

                    if (id != 0)
                    {

                        // The upload control's ToolTip holds the ID of the item from an earlier
                        // upload. That item is deleted so only the newest file stays linked.
                        if (!string.IsNullOrEmpty(FileUpload1.ToolTip))
                        {


                            item = myList.GetItemById(Convert.ToInt32(FileUpload1.ToolTip));

                            item.Delete();

                        }

                        // Stores the new ID in ToolTip and reads the item back by it.
                        FileUpload1.ToolTip = id.ToString();

                        item = myList.GetItemById(Convert.ToInt32(FileUpload1.ToolTip));
                        // A non-empty hidden field value is parsed as an integer ID and written as
                        // a lookup into InfoPersonal. A non-numeric value throws, and Page_Load's
                        // outer catch reports it.
                        if (HiddenField1.Value != "")
                        {
                            item["InfoPersonal"] = new SPFieldLookupValue(Convert.ToInt32(HiddenField1.Value), "");
                            item.Update();
                        }


                        // Both branches set the same download link in messageLiteral and put the
                        // file's full URL into Literal1, which Page_Load reads next to import the
                        // sheet.
                        if (isnew != "0")
                        {
                            messageLiteral.Text = "<div ><a href='" + EleWeb.Url + "/" + item.Url + "' target='_blank'>دانلود فایل</a><div>";

                            Literal1.Text = EleWeb.Url + "/" + item.Url;
                        }
                        else
                        {
                            messageLiteral.Text = "<div ><a href='" + EleWeb.Url + "/" + item.Url + "' target='_blank'>دانلود فایل</a><div>";
                            Literal1.Text = EleWeb.Url + "/" + item.Url;
                        }


                    }

                    return "";
                }

            }


            return "";


        }
        /// <summary>
        /// On a postback with a chosen file, uploads it into the ImportBExcel library with a 2 MB
        /// limit and a name prefix of "FAx" plus three random letters; the hidden field value is
        /// passed as isnew. On every request it then imports the sheet whose URL is in Literal1.
        /// Any exception outside the inner try is appended to Label1.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {

                if (IsPostBack)
                {
                    string randomLetters = GetRandomPassword(3);
                    if (FAx.PostedFile != null)
                    {
                        if (FAx.PostedFile.FileName.Length > 0)
                        {
                            FileSize(FAx, 2, "FAx" + randomLetters, LFAx, "ImportBExcel", HiddenField1.Value);

                        }
                    }

                }


                // The report list is opened through the elevated web, so the import and the
                // deletes run with elevated rights.
                SPWeb EleWeb = GetElevatedWeb(SPContext.Current.Web);
                SPList reportList = EleWeb.GetList(EleWeb.Url + "/Lists/BudjetLIstReport/");

                try
                {
                    // Runs only when Literal1 holds a file URL left by an upload.
                    if (!string.IsNullOrEmpty(Literal1.Text))
                    {
                        // The sheet is imported, every item in the report list is deleted, and the
                        // sheet is imported again. The list therefore ends with only the rows
                        // written by the second pass, and Literal2 shows that pass's table.
                        Literal2.Text = FetchSheet(Literal1.Text, "Sheet1", reportList, EleWeb);

                        // An empty field array makes GetItems return all items. They are copied
                        // into a list first so that deleting does not change the collection being
                        // walked.
                        List<SPListItem> oldItems = reportList.GetItems(new string[0]).Cast<SPListItem>().ToList();
                        for (int i = 0; i < oldItems.Count; i++)
                        {
                            oldItems[i].Delete();
                        }

                        if (!string.IsNullOrEmpty(Literal1.Text))
                            Literal2.Text = FetchSheet(Literal1.Text, "Sheet1", reportList, EleWeb);
                    }
                }
                catch
                {
                }

                // Errors in the import are swallowed by the empty catch above, so this dispose
                // still runs after a failed import.
                EleWeb.Site.Dispose();
            }
            catch (Exception ex)
            {


                Label1.Text += ex.Message;
            }
        }
        /// <summary>
        /// Returns "A" followed by length digits drawn from the shared generator, such as "A3718"
        /// for length 4. FetchSheet uses it as a Title when a row has none.
        /// </summary>
        public static string GetRandomString(int length)
        {
            const string chars = "123456789";
            var next = new char[length];
            for (int i = 0; i < length; i++)
            {
                next[i] = chars[random.Next(0, chars.Length - 1)];
            }

            return "A" + new string(next);
        }

        /// <summary>
        /// Returns a cell's text. For a shared-string cell, CellValue holds an index into the
        /// workbook's shared string table, so the value "3" returns the fourth entry's text; any
        /// other type returns the stored value unchanged. A cell without a CellValue throws, and
        /// FetchSheet catches that.
        /// </summary>
        public static string GetCellValue(SpreadsheetDocument document, Cell cell)
        {
            SharedStringTablePart stringTablePart = document.WorkbookPart.SharedStringTablePart;
            string value = cell.CellValue.InnerText;
            if (cell.DataType != null && cell.DataType.Value == CellValues.SharedString)
            {
                return stringTablePart.SharedStringTable.ChildElements[Int32.Parse(value)].InnerText;
            }
            else
            {
                return value;
            }
        }
        /// <summary>
        /// Reads the sheet named SheetName, matched case-insensitively, from the file at
        /// ExcelFilePath and writes each row after the first into olist. It returns the written
        /// values as an HTML table. Rows are matched on Title: an item with that title is updated,
        /// and otherwise a new item is added.
        /// </summary>
        public static string FetchSheet(string ExcelFilePath, string SheetName, SPList olist, SPWeb oweb)
        {

            // step records how far the code got and is appended to any error message. "Eroornumbr:
            // 3" means the failure came after the file lookup and before the stream was opened.
            string step = "0";
            // Maps a cell's position in the row to an internal field name. Position 0 is never
            // written because the loop skips the first cell, and position 1 sets Title.
            string[] fieldNames = new[] { "Title", "Title", "Type", "Title0", "moavenat", "modiriat", "edare", "hazinemosavab", "sarmayemosavab", "masrafhazinieh", "masrafsarmayeh" };
            SPListItem spitem = null;
            step = "1";
            string result = "";


            try
            {
                step = "2";
                SPFile fileInfo = null;

                // Only the file lookup runs inside the elevated delegate; fileInfo is captured by
                // the closure and used outside it.
                SPSecurity.RunWithElevatedPrivileges(delegate ()
                {

                    fileInfo = oweb.GetFile(ExcelFilePath);

                }
                   );
                // اگر نبود ارور میداد
                step = "3";
                result += "<table width='100%'>";


                SPListItemCollection myResults = null;
                using (Stream stream = fileInfo.OpenBinaryStream())
                {
                    step = "4";
                    using (SpreadsheetDocument myDoc = SpreadsheetDocument.Open(stream, false))
                    {
                        step = "5";
                        Workbook workbook = myDoc.WorkbookPart.Workbook;
                        step = "6";
                        foreach (Sheet s in workbook.Descendants<Sheet>())
                        {
                            step = "7";
                            if (s.Name.HasValue && string.Equals(s.Name.Value, SheetName, StringComparison.OrdinalIgnoreCase))
                            {
                                step = "8";
                                // A sheet whose part is not a worksheet part, such as a chart
                                // sheet, is skipped.
                                WorksheetPart part = myDoc.WorkbookPart.GetPartById(s.Id) as WorksheetPart;
                                step = "9";
                                if (part == null)
                                {
                                    continue;
                                }
                                else
                                {
                                    step = "102";

                                }

                                var rows = part.Worksheet.Descendants<Row>();
                                step = "10";
                                int rowIndex = 0;
                                step = "11";
                                string titleCode = "";

                                foreach (Row row in rows)
                                {
                                    step = "12";
                                    // rowIndex 0 is the header row, which is not imported.
                                    if (rowIndex != 0)
                                    {

                                        result += "<tr>";
                                        
                                       SPQuery mySpQ = new SPQuery();
                                        try
                                        {
                                            // The Title key comes from the row's second cell. If
                                            // that cell is empty or reading it throws, a random
                                            // code such as "A3718" is used instead, which normally
                                            // matches no existing item.
                                            titleCode = (!string.IsNullOrEmpty(GetCellValue(myDoc, row.Descendants<Cell>().ElementAt(1)))) ? GetCellValue(myDoc, row.Descendants<Cell>().ElementAt(1)) : GetRandomString(4);
                                        }
                                        catch { titleCode = GetRandomString(4); }


                                        // SecurityElement.Escape stops characters such as & and <
                                        // from breaking the CAML XML; for example, "R&D" becomes
                                        // "R&amp;D".
                                        mySpQ.Query = "<Where><Eq><FieldRef Name=\"Title\"/>" +
                                                                                 "<Value Type=\"Text\">" + System.Security.SecurityElement.Escape(titleCode) + "</Value></Eq></Where>";

                                        myResults = olist.GetItems(mySpQ);
                                        // If several items share the title, the first one returned
                                        // is updated.
                                        spitem = (myResults.Count == 0) ? olist.AddItem() : olist.GetItemById(myResults[0].ID);

                                        step = "13";
                                        // Cells are taken by their position among the row's cell
                                        // elements, not by column letter.
                                        for (int i = 0; i < row.Descendants<Cell>().Count(); i++)
                                        {
                                            step = "14";
                                            try
                                            {
                                                if (i != 0)
                                                {
                                                    step = "15";
                                                    spitem[fieldNames[i]] = GetCellValue(myDoc, row.Descendants<Cell>().ElementAt(i));
                                                    result += "<td>" + HttpUtility.HtmlEncode(GetCellValue(myDoc, row.Descendants<Cell>().ElementAt(i))) + "</td>";
                                                }

                                            }
                                            catch
                                            {
                                                // When reading a cell fails, position 1 falls back
                                                // to titleCode and any other position is set to an
                                                // empty string, so the table still gets one cell per
                                                // position.
                                                spitem[fieldNames[i]] = (i == 1) ? titleCode : "";
                                                result += "<td>" + HttpUtility.HtmlEncode((i == 1) ? titleCode : "") + "</td>";
                                            }
                                            step = "16";
                                        }
                                        // One Update per row writes all of that row's fields at
                                        // once.
                                        spitem.Update();

                                        result += "</tr>";
                                    }
                                    rowIndex++;
                                }

                            }
                        }
                    }
                }
                result += "</table>";
                step = "17";

            }
            catch (Exception ee)
            {
                // The error text and step are appended after any rows already built, and items
                // saved before the failure stay in the list.
                result += "-------------Erroritem:" + ee.Message + "Eroornumbr: " + step;
            }

            return result;
        }

        
    }
}
