namespace SoldaLor.ExportToExcelView.Code
{
    using Microsoft.SharePoint;
    using System;

    /// <summary>
    /// WPEdit class custom editor tool part gets implemented from EditorPart class
    /// </summary>
    internal class WPEdit : System.Web.UI.WebControls.WebParts.EditorPart
    {
        /// <summary>
        /// Label Control
        /// </summary>
        private System.Web.UI.WebControls.Label lblPerListGuid;
        /// <summary>
        /// DropDownList Control
        /// </summary>
        protected System.Web.UI.WebControls.DropDownList ddlLists;
        /// <summary>
        /// This routine creates and fills the editor controls
        /// </summary>
        /// <param name="e">Event EventArgs</param>
        protected override void OnInit(System.EventArgs e)
        {
            // Base init runs first. The controls are then built and filled here, so they already
            // hold every list when SyncChanges sets the selection.
            base.OnInit(e);

            // Label Control customization
            this.lblPerListGuid = new System.Web.UI.WebControls.Label();

            // Dropdown Control customization
            this.ddlLists = new System.Web.UI.WebControls.DropDownList();

            // Calling PopulateLibraries function
            this.PopulateLibraries(this.ddlLists);

            // Assigning Label Control Id
            this.lblPerListGuid.ID = "lblPerListGuid";

            // Assigning Label Control Text
            this.lblPerListGuid.Text = "لیست را انتخاب نمایید";

            // Assigning Dropdown Control Id
            this.ddlLists.ID = "ddlLists";
        }
        /// <summary>
        /// This routine populating the lists to ddlInput Dropdownlist Control
        /// </summary>
        /// <param name="ddlInput">DropDownList Control</param>
        private void PopulateLibraries(System.Web.UI.WebControls.DropDownList ddlInput)
        {
            // Clearing first keeps a second call from adding the lists twice.
            ddlInput.Items.Clear();
            SPWeb oWebsite = SPContext.Current.Web;

            SPListCollection allLists = oWebsite.Lists;
            // The placeholder goes first with an empty value, so choosing it stores an empty
            // string in _typeazmmon.
            ddlInput.Items.Add(new System.Web.UI.WebControls.ListItem() { Value = "", Text = "--انتخاب نمایید--" });
            foreach (SPList oList in allLists)
            {
                // The value is the list ID as a string, which ApplyChanges stores. Every list of
                // the current web is offered, with no permission check.
                ddlInput.Items.Add(new System.Web.UI.WebControls.ListItem() { Value = oList.ID.ToString(), Text = oList.Title });
            }
        }
        /// <summary>
        /// This routine overrides the CreateChildControls method
        /// </summary>
        protected override void CreateChildControls()
        {
            base.CreateChildControls();
            this.Controls.Add(this.lblPerListGuid);
            this.Controls.Add(this.ddlLists);

            //Control line break 
            this.Controls.Add(new System.Web.UI.LiteralControl("<br/>"));
        }
        /// <summary>
        /// This routine implements ApplyChanges method
        /// </summary>
        /// <returns>boolean</returns>
        public override bool ApplyChanges()
        {
            // The 'as' cast gives null when the edited web part is another type, and then nothing
            // is stored.
            ExportToExcelView webpart = this.WebPartToEdit as ExportToExcelView;
            if (webpart != null)
            {
                // Assigning Dropdown selected value to _typeazmmon public property
                webpart._typeazmmon = this.ddlLists.SelectedValue;
            }

            // Always returns true once the value is copied.
            return true;
        }
        /// <summary>
        /// This routine implments SyncChanges method
        /// </summary>
        public override void SyncChanges()
        {
            ExportToExcelView webpart = this.WebPartToEdit as ExportToExcelView;

            // SelectedValue must match an item already added in OnInit.
            if (webpart != null)
            {
                // Assigning _typeazmmon public property to  Dropdown selected value
                this.ddlLists.SelectedValue = webpart._typeazmmon;
            }
        }
    }
}
