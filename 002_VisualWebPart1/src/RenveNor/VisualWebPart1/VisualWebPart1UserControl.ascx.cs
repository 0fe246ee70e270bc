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
        private static Random random = new Random();
        public static class GlobalConstants
        {
            public const string TempFolder = @"C:\UploadTemp\";
          
        }
        /// <summary>
        /// ایجاد رشته تصادقی
        /// </summary>
        /// <param name="length">Random Pass Length</param>
        /// <returns>Random Pass</returns>
        public static string GetRandomPassword(int length)
        {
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

        public static SPWeb GetElevatedWeb(SPWeb web)
        {
            SPSecurity.RunWithElevatedPrivileges(delegate()
            {
                web = new SPSite(web.Site.ID).OpenWeb(web.ID);
                web.AllowUnsafeUpdates = true;
            });

            return web;
        }
        public int uploadIDCartNew(FileUpload inputFile2, string NoFile, string CodeDaftar, string documentLibraryName)
        {
            int retValue = 0;

            SPWeb EleWeb = GetElevatedWeb(SPContext.Current.Web);

            string lp = "";
            string fn = inputFile2.FileName;
            if (fn != "")
            {
                // ایجاد یک شماره صفحه برای فایل مشخص الکترونیکی
                string uName = EleWeb.CurrentUser.Name;

                System.DateTime nowTime = System.DateTime.Now;
                string fileName = (fn.ToLower().Contains(".xlsx"))
                    ? NoFile + nowTime.Hour + nowTime.Second + nowTime.Minute + CodeDaftar + fn.Substring(fn.Length - 5, 5)
                    : NoFile + nowTime.Hour + nowTime.Second + nowTime.Minute + CodeDaftar + fn.Substring(fn.Length - 4, 4);

                lp = GlobalConstants.TempFolder + fileName;

                inputFile2.PostedFile.SaveAs(lp);
                lp = GlobalConstants.TempFolder + fileName;

                if (!System.IO.File.Exists(lp))
                    throw new FileNotFoundException("File not found.", lp);

                // Get a reference to the folder
                SPFolder myLibrary = EleWeb.Folders[documentLibraryName];
                bool replaceExistingFiles = true;

                FileStream fileStream = File.OpenRead(lp);
                SPFile spfile = myLibrary.Files.Add(fileName, fileStream, replaceExistingFiles);
                fileStream.Close();


                retValue = spfile.ListItemAllFields.ID;
                myLibrary.Update();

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

            EleWeb.Site.Dispose();


            return retValue;
        }
        public string FileSize(FileUpload FileUpload1, int maxFileSize, string NameFile, Literal _LAx, string documentLibraryName, string isnew)
        {
            string result = "";
            int size = FileUpload1.PostedFile.ContentLength;//  بدست آوردن سایز فایلی که آپلود میشود

            #region حداکثر سایز فایل قابل آپلود
            if (size > maxFileSize * 1024 * 1024)
            {
                _LAx.Text = "سایز فایل بیشتر از " + maxFileSize + " MB می باشد.";
            }
            #endregion
            else
            {
                string fileName = FileUpload1.FileName;
                string strCountry = Path.GetExtension(fileName);
                strCountry = strCountry.ToLower();
                string[] Str = new string[2] { ".xls", ".xlsx" };
                bool flg = false;
                for (int i = 0; i < 2; i++)
                {
                    if (strCountry != Str[i]) continue;
                    flg = true;

                    SPWeb EleWeb = SPContext.Current.Web;
                    Random random = new Random();

                    int MyCode = random.Next(100, 9000);

                    SPList myList = EleWeb.GetList(EleWeb.Url + "/" + documentLibraryName + "/");

                    // این آپلود فایل هست
                    int id = uploadIDCartNew(FileUpload1, NameFile, MyCode.ToString(), documentLibraryName);


                    SPListItem item = null;

                    if (id != 0)
                    {

                        if (!string.IsNullOrEmpty(FileUpload1.ToolTip))
                        {


                            item = myList.GetItemById(Convert.ToInt32(FileUpload1.ToolTip));

                            item.Delete();

                        }

                        FileUpload1.ToolTip = id.ToString();

                        item = myList.GetItemById(Convert.ToInt32(FileUpload1.ToolTip));
                        if (HiddenField1.Value != "")
                        {
                            item["InfoPersonal"] = new SPFieldLookupValue(Convert.ToInt32(HiddenField1.Value), "");
                            item.Update();
                        }


                        if (isnew != "0")
                        {
                            _LAx.Text = "<div ><a href='" + EleWeb.Url + "/" + item.Url + "' target='_blank'>دانلود فایل</a><div>";

                            Literal1.Text = EleWeb.Url + "/" + item.Url;
                        }
                        else
                        {
                            _LAx.Text = "<div ><a href='" + EleWeb.Url + "/" + item.Url + "' target='_blank'>دانلود فایل</a><div>";
                            Literal1.Text = EleWeb.Url + "/" + item.Url;
                        }


                    }

                    return "";
                }

            }


            return "";


        }
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {

                if (IsPostBack)
                {
                    string RandomNumber = GetRandomPassword(3);
                    if (FAx.PostedFile != null)
                    {
                        if (FAx.PostedFile.FileName.Length > 0)
                        {
                            string isSwift = FileSize(FAx, 2, "FAx" + RandomNumber, LFAx, "ImportBExcel", HiddenField1.Value).ToString();

                        }
                    }

                }


                SPWeb EleWeb = GetElevatedWeb(SPContext.Current.Web);
                SPList ListSerial = EleWeb.GetList(EleWeb.Url + "/Lists/BudjetLIstReport/");

                try
                {
                    if (!string.IsNullOrEmpty(Literal1.Text))
                    {
                        Literal2.Text = FetchSheet(Literal1.Text, "Sheet1", ListSerial, EleWeb);

                        List<SPListItem> oldItems = ListSerial.GetItems(new string[0]).Cast<SPListItem>().ToList();
                        for (int i = 0; i < oldItems.Count; i++)
                        {
                            oldItems[i].Delete();
                        }

                        if (!string.IsNullOrEmpty(Literal1.Text))
                            Literal2.Text = FetchSheet(Literal1.Text, "Sheet1", ListSerial, EleWeb);
                    }
                }
                catch
                {
                }

                EleWeb.Site.Dispose();
            }
            catch (Exception ex)
            {


                Label1.Text += ex.Message;
            }
        }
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
        public static string FetchSheet(string ExcelFilePath, string SheetName, SPList olist, SPWeb oweb)
        {

            string recordCount = "0";
            string[] fildname = new[] { "Title", "Title", "Type", "Title0", "moavenat", "modiriat", "edare", "hazinemosavab", "sarmayemosavab", "masrafhazinieh", "masrafsarmayeh" };
            SPListItem spitem = null;
            recordCount = "1";
            string result = "";


            try
            {
                string returnvalue = string.Empty;
                recordCount = "2";
                SPFile fileInfo = null;

                SPSecurity.RunWithElevatedPrivileges(delegate ()
                {

                    fileInfo = oweb.GetFile(ExcelFilePath);

                }
                   );
                // اگر نبود ارور میداد
                recordCount = "3";
                result += "<table width='100%'>";


                SPQuery myquery = null;
                SPListItemCollection myResults = null;
                using (Stream stream = fileInfo.OpenBinaryStream())
                {
                    recordCount = "4";
                    using (SpreadsheetDocument myDoc = SpreadsheetDocument.Open(stream, false))
                    {
                        recordCount = "5";
                        Workbook workbook = myDoc.WorkbookPart.Workbook;
                        recordCount = "6";
                        foreach (Sheet s in myDoc.WorkbookPart.Workbook.Descendants<Sheet>())
                        {
                            recordCount = "7";
                            if (s.Name.HasValue && string.Equals(s.Name.Value, SheetName, StringComparison.OrdinalIgnoreCase))
                            {
                                recordCount = "8";
                                WorksheetPart part = myDoc.WorkbookPart.GetPartById(s.Id) as WorksheetPart;
                                recordCount = "9";
                                if (part == null)
                                {
                                    continue;
                                }
                                else
                                {
                                    recordCount = "102";

                                }

                                var rows = part.Worksheet.Descendants<Row>();
                                recordCount = "10";
                                int roowcount = 0;
                                string namem = "";
                                recordCount = "11";
                                string TitleCod = "";

                                foreach (Row row in rows)
                                {
                                    recordCount = "12";
                                    if (roowcount != 0)
                                    {

                                        result += "<tr>";
                                        
                                       SPQuery mySpQ = new SPQuery();
                                        try
                                        {
                                            TitleCod = (!string.IsNullOrEmpty(GetCellValue(myDoc, row.Descendants<Cell>().ElementAt(1)))) ? GetCellValue(myDoc, row.Descendants<Cell>().ElementAt(1)) : GetRandomString(4);
                                        }
                                        catch { TitleCod = GetRandomString(4); }


                                        mySpQ.Query = "<Where><Eq><FieldRef Name=\"Title\"/>" +
                                                                                 "<Value Type=\"Text\">" + System.Security.SecurityElement.Escape(TitleCod) + "</Value></Eq></Where>";

                                        myResults = olist.GetItems(mySpQ);
                                        spitem = (myResults.Count == 0) ? olist.AddItem() : olist.GetItemById(myResults[0].ID);

                                        recordCount = "13";
                                        for (int i = 0; i < row.Descendants<Cell>().Count(); i++)
                                        {
                                            recordCount = "14";
                                            try
                                            {
                                                if (i != 0)
                                                {
                                                    recordCount = "15";
                                                    spitem[fildname[i]] = GetCellValue(myDoc, row.Descendants<Cell>().ElementAt(i));
                                                    result += "<td>" + HttpUtility.HtmlEncode(GetCellValue(myDoc, row.Descendants<Cell>().ElementAt(i))) + "</td>";
                                                }

                                            }
                                            catch
                                            {
                                                spitem[fildname[i]] = (i == 1) ? TitleCod : "";
                                                result += "<td>" + HttpUtility.HtmlEncode((i == 1) ? TitleCod : "") + "</td>";
                                            }
                                            recordCount = "16";
                                        }
                                        spitem.Update();

                                        result += "</tr>";
                                    }
                                    roowcount++;
                                }

                            }
                        }
                    }
                }
                result += "</table>";
                recordCount = "17";

            }
            catch (Exception ee)
            {
                result += "-------------Erroritem:" + ee.Message + "Eroornumbr: " + recordCount;
            }

            return result;
        }

        
    }
}
