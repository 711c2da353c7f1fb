// Stand-in for Trirand's commercial JQGrid (Trirand.Web.UI.WebControls), which no registry serves.
// It has only the members that the site's pages call, and its own plain protocol:
// - it renders its rows as an HTML table, with a plain form for each shown toolbar operation
//   (add, del, and in each row an edit form that holds the row's key and current values) and a
//   search form, all posting back to the page itself; RowData holds the posted fields less "oper";
// - a POST with oper=add|edit|del raises RowAdding, RowEditing or RowDeleting after the page's
//   Load, answers with the text given to ShowEditValidationMessage and ends the response;
// - a request with _search=true, searchField and searchString that is not a postback of the page
//   raises Searching and, unless a handler cancels it, keeps only the rows whose field holds that
//   string (ignoring case unless the table's CaseSensitive is set); the grid remembers the last
//   search it applied for the session (GetState);
// - ExportToExcel sends the shown columns' header texts and values as a tab-separated attachment
//   and ends the response.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;

namespace Trirand.Web.UI.WebControls
{
    public enum AjaxCallBackMode { None, RequestData, AddRow, EditRow, DeleteRow }

    public enum ExportDataRange { All, Filtered }

    public enum TextAlign { Left, Center, Right }

    [Serializable]
    public class JQGridState
    {
        internal string SearchField;
        internal string SearchString;
    }

    public class JQGridColumn
    {
        public JQGridColumn() { Editable = true; Searchable = true; }
        public string DataField { get; set; }
        public string HeaderText { get; set; }
        public bool PrimaryKey { get; set; }
        public bool Editable { get; set; }
        public bool Searchable { get; set; }
        public TextAlign TextAlign { get; set; }
        public bool FixedWidth { get; set; }
    }

    public class ToolBarSettings
    {
        public bool ShowAddButton { get; set; }
        public bool ShowEditButton { get; set; }
        public bool ShowDeleteButton { get; set; }
    }

    public class ExportSettings
    {
        public ExportDataRange ExportDataRange { get; set; }
    }

    public class JQGridRowAddEventArgs : EventArgs
    {
        public NameValueCollection RowData { get; internal set; }
    }

    public class JQGridRowEditEventArgs : EventArgs
    {
        public NameValueCollection RowData { get; internal set; }
    }

    public class JQGridRowDeleteEventArgs : EventArgs
    {
        public string RowKey { get; internal set; }
    }

    public class JQGridSearchEventArgs : CancelEventArgs
    {
        public string SearchColumn { get; internal set; }
        public string SearchString { get; internal set; }
    }

    [ParseChildren(true), PersistChildren(false)]
    public class JQGrid : Control
    {
        public delegate void JQGridRowAddEventHandler(object sender, JQGridRowAddEventArgs e);
        public delegate void JQGridRowEditEventHandler(object sender, JQGridRowEditEventArgs e);
        public delegate void JQGridRowDeleteEventHandler(object sender, JQGridRowDeleteEventArgs e);
        public delegate void JQGridSearchEventHandler(object sender, JQGridSearchEventArgs e);

        public event JQGridRowAddEventHandler RowAdding;
        public event JQGridRowEditEventHandler RowEditing;
        public event JQGridRowDeleteEventHandler RowDeleting;
        public event JQGridSearchEventHandler Searching;

        readonly List<JQGridColumn> columns = new List<JQGridColumn>();
        readonly ToolBarSettings toolBarSettings = new ToolBarSettings();
        readonly ExportSettings exportSettings = new ExportSettings();
        DataTable boundTable;
        JQGridState appliedSearch;
        string validationMessage;

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public List<JQGridColumn> Columns { get { return columns; } }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ToolBarSettings ToolBarSettings { get { return toolBarSettings; } }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ExportSettings ExportSettings { get { return exportSettings; } }

        public object DataSource { get; set; }

        public AjaxCallBackMode AjaxCallBackMode
        {
            get
            {
                HttpRequest request = HttpContext.Current.Request;
                switch (request.Form["oper"])
                {
                    case "add": return AjaxCallBackMode.AddRow;
                    case "edit": return AjaxCallBackMode.EditRow;
                    case "del": return AjaxCallBackMode.DeleteRow;
                }
                return request["_search"] == "true" && !Page.IsPostBack ? AjaxCallBackMode.RequestData : AjaxCallBackMode.None;
            }
        }

        string StateKey { get { return "JQGridState:" + Page.GetType().FullName + ":" + UniqueID; } }

        public JQGridState GetState()
        {
            return HttpContext.Current.Session[StateKey] as JQGridState ?? new JQGridState();
        }

        public override void DataBind()
        {
            boundTable = DataSource as DataTable;
            base.DataBind();
        }

        public void ShowEditValidationMessage(string message)
        {
            validationMessage = message;
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            Page.LoadComplete += Page_LoadComplete;
        }

        void Page_LoadComplete(object sender, EventArgs e)
        {
            HttpRequest request = Page.Request;
            HttpResponse response = Page.Response;
            // The row's data: the posted fields less the grid's own "oper".
            var rowData = new NameValueCollection(request.Form);
            rowData.Remove("oper");
            switch (AjaxCallBackMode)
            {
                case AjaxCallBackMode.RequestData:
                    var search = new JQGridSearchEventArgs { SearchColumn = request["searchField"], SearchString = request["searchString"] };
                    if (Searching != null) Searching(this, search);
                    if (!search.Cancel)
                    {
                        appliedSearch = new JQGridState { SearchField = search.SearchColumn, SearchString = search.SearchString };
                        HttpContext.Current.Session[StateKey] = appliedSearch;
                    }
                    return;
                case AjaxCallBackMode.AddRow:
                    if (RowAdding != null) RowAdding(this, new JQGridRowAddEventArgs { RowData = rowData });
                    break;
                case AjaxCallBackMode.EditRow:
                    if (RowEditing != null) RowEditing(this, new JQGridRowEditEventArgs { RowData = rowData });
                    break;
                case AjaxCallBackMode.DeleteRow:
                    if (RowDeleting != null) RowDeleting(this, new JQGridRowDeleteEventArgs { RowKey = request.Form["id"] });
                    break;
                default:
                    return;
            }
            response.Clear();
            response.ContentType = "text/plain";
            response.Write(validationMessage ?? "");
            response.End();
        }

        IEnumerable<DataRow> Rows(JQGridState search)
        {
            if (boundTable == null) return Enumerable.Empty<DataRow>();
            IEnumerable<DataRow> rows = boundTable.Rows.Cast<DataRow>();
            CompareOptions options = boundTable.CaseSensitive ? CompareOptions.None : CompareOptions.IgnoreCase;
            if (search != null && !string.IsNullOrEmpty(search.SearchField) && boundTable.Columns.Contains(search.SearchField))
                rows = rows.Where(r => boundTable.Locale.CompareInfo.IndexOf(r[search.SearchField].ToString(), search.SearchString ?? "", options) >= 0);
            return rows;
        }

        static string Text(DataRow row, string field)
        {
            return row.Table.Columns.Contains(field) ? row[field].ToString() : "";
        }

        List<JQGridColumn> ShownColumns()
        {
            if (columns.Count > 0 || boundTable == null) return columns;
            return boundTable.Columns.Cast<DataColumn>().Select(c => new JQGridColumn { DataField = c.ColumnName, HeaderText = c.ColumnName }).ToList();
        }

        public void ExportToExcel(string fileName, JQGridState state)
        {
            HttpResponse response = HttpContext.Current.Response;
            var text = new StringBuilder();
            List<JQGridColumn> shown = ShownColumns();
            foreach (JQGridColumn column in shown) text.Append((column.HeaderText ?? column.DataField) + "\t");
            text.Append(Environment.NewLine);
            foreach (DataRow row in Rows(exportSettings.ExportDataRange == ExportDataRange.Filtered ? state : null))
            {
                foreach (JQGridColumn column in shown) text.Append(Text(row, column.DataField) + "\t");
                text.Append(Environment.NewLine);
            }
            response.Clear();
            response.ContentType = "application/ms-excel";
            response.AppendHeader("Content-Disposition", "attachment;filename=" + HttpUtility.UrlEncode(fileName, Encoding.UTF8));
            response.Write(text.ToString());
            response.End();
        }

        protected override void Render(HtmlTextWriter writer)
        {
            List<JQGridColumn> shown = ShownColumns();
            JQGridColumn key = shown.FirstOrDefault(c => c.PrimaryKey);
            List<JQGridColumn> editable = shown.Where(c => c.Editable && !c.PrimaryKey).ToList();
            bool edit = toolBarSettings.ShowEditButton && key != null;
            writer.Write("<table id=\"" + ClientID + "\" border=\"1\"><tr>");
            foreach (JQGridColumn column in shown)
                writer.Write("<th>" + HttpUtility.HtmlEncode(column.HeaderText ?? column.DataField) + "</th>");
            writer.Write(edit ? "<th></th></tr>" : "</tr>");
            // Every matching row goes into one HTML table, with no paging or sorting. Trirand's
            // grid loads its rows page by page through its script-driven client grid.
            foreach (DataRow row in Rows(AjaxCallBackMode == AjaxCallBackMode.RequestData ? appliedSearch : null))
            {
                writer.Write("<tr>");
                foreach (JQGridColumn column in shown)
                    writer.Write("<td>" + HttpUtility.HtmlEncode(Text(row, column.DataField)) + "</td>");
                if (edit)
                {
                    writer.Write("<td>");
                    RenderForm(writer, "edit", key.DataField, editable, row);
                    writer.Write("</td>");
                }
                writer.Write("</tr>");
            }
            writer.Write("</table>");

            if (toolBarSettings.ShowAddButton) RenderForm(writer, "add", null, editable, null);
            if (toolBarSettings.ShowDeleteButton) RenderForm(writer, "del", "id", new List<JQGridColumn>(), null);

            List<JQGridColumn> searchable = shown.Where(c => c.Searchable).ToList();
            if (searchable.Count > 0)
            {
                writer.Write("<form method=\"get\" class=\"jqgrid-search\"><input type=\"hidden\" name=\"_search\" value=\"true\" /><select name=\"searchField\">");
                foreach (JQGridColumn column in searchable)
                    writer.Write("<option value=\"" + HttpUtility.HtmlAttributeEncode(column.DataField) + "\">" + HttpUtility.HtmlEncode(column.HeaderText ?? column.DataField) + "</option>");
                writer.Write("</select><input type=\"text\" name=\"searchString\" /><input type=\"submit\" value=\"search\" /></form>");
            }
        }

        /// <summary>A form of one operation; given a row, its key is hidden and its inputs hold the row's values.</summary>
        static void RenderForm(HtmlTextWriter writer, string oper, string keyField, List<JQGridColumn> fields, DataRow row)
        {
            Func<string, string> value = field => row == null ? "" : " value=\"" + HttpUtility.HtmlAttributeEncode(Text(row, field)) + "\"";
            writer.Write("<form method=\"post\" class=\"jqgrid-" + oper + "\"><input type=\"hidden\" name=\"oper\" value=\"" + oper + "\" />");
            if (keyField != null)
                writer.Write(row == null ? keyField + " <input type=\"text\" name=\"" + HttpUtility.HtmlAttributeEncode(keyField) + "\" /> "
                    : "<input type=\"hidden\" name=\"" + HttpUtility.HtmlAttributeEncode(keyField) + "\"" + value(keyField) + " />");
            foreach (JQGridColumn column in fields)
                writer.Write(HttpUtility.HtmlEncode(column.HeaderText ?? column.DataField) + " <input type=\"text\" name=\"" + HttpUtility.HtmlAttributeEncode(column.DataField) + "\"" + value(column.DataField) + " /> ");
            writer.Write("<input type=\"submit\" value=\"" + oper + "\" /></form>");
        }
    }

    /// <summary>A date field, rendered as a plain text input.</summary>
    public class JQDatePicker : Control
    {
        protected override void Render(HtmlTextWriter writer)
        {
            // Only a text box is written. Trirand's date picker also attaches a jQuery UI calendar
            // to it.
            writer.Write("<input type=\"text\" id=\"" + ClientID + "\" name=\"" + UniqueID + "\" />");
        }
    }
}
