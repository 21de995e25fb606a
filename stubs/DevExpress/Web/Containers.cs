// Stand-in for DevExpress (DevExpress.Web): drop-down edit, upload control, callback panel, page
// control, splitter and tree view, rendered as plain HTML blocks (no client script): the drop-down
// shows its text box and its template's controls, the page control and splitter show every
// tab / pane one after the other.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace DevExpress.Web
{
    public class DropDownClientSideEvents
    {
        public string CloseUp { get; set; } = "";
        public string DropDown { get; set; } = "";
        public string Init { get; set; } = "";
        public string TextChanged { get; set; } = "";
        public string ValueChanged { get; set; } = "";
    }

    // A text box with a template below it (a list box or a tree list in the pages).
    [ParseChildren(true)]
    [PersistChildren(false)]
    public class ASPxDropDownEdit : ASPxTextBoxBase, INamingContainer
    {
        /// <summary>
        /// These client-side handler strings are never written to the page. In DevExpress they
        /// become client event handlers.
        /// </summary>
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public DropDownClientSideEvents ClientSideEvents { get; } = new DropDownClientSideEvents();

        [PersistenceMode(PersistenceMode.InnerProperty), TemplateInstance(TemplateInstance.Single)]
        public ITemplate DropDownWindowTemplate { get; set; }

        protected override void CreateChildControls()
        {
            Controls.Clear();
            // The template is rendered inline below the text box and is always visible. In
            // DevExpress it is shown in a pop-up drop-down window.
            DropDownWindowTemplate?.InstantiateIn(this);
        }

        protected override void OnInit(EventArgs e)
        {
            EnsureChildControls();
            base.OnInit(e);
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            base.RenderContents(writer);
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            RenderChildren(writer);
            writer.RenderEndTag();
        }
    }

    public class UploadedFile
    {
        private readonly HttpPostedFile file;
        internal UploadedFile(HttpPostedFile file) { this.file = file; }

        public string FileName => file == null ? "" : Path.GetFileName(file.FileName);
        public bool IsValid => file != null && file.ContentLength > 0;
        public long ContentLength => file?.ContentLength ?? 0;
        public string ContentType => file?.ContentType ?? "";
        public Stream FileContent => file?.InputStream ?? Stream.Null;
        public HttpPostedFile PostedFile => file;

        public byte[] FileBytes
        {
            get
            {
                if (file == null) return new byte[0];
                var bytes = new byte[file.ContentLength];
                file.InputStream.Position = 0;
                var read = 0;
                while (read < bytes.Length) read += file.InputStream.Read(bytes, read, bytes.Length - read);
                return bytes;
            }
        }

        public void SaveAs(string fileName) => file.SaveAs(fileName);
        public void SaveAs(string fileName, bool allowOverwrite)
        {
            if (!allowOverwrite && File.Exists(fileName)) throw new IOException("File already exists: " + fileName);
            file.SaveAs(fileName);
        }
    }

    public class FileUploadCompleteEventArgs : EventArgs
    {
        public FileUploadCompleteEventArgs(UploadedFile uploadedFile) { UploadedFile = uploadedFile; IsValid = uploadedFile.IsValid; }
        public UploadedFile UploadedFile { get; }
        public bool IsValid { get; set; }
        public string CallbackData { get; set; } = "";
        public string ErrorText { get; set; } = "";
    }

    public delegate void FileUploadCompleteEventHandler(object sender, FileUploadCompleteEventArgs e);

    // A file input; a posted file raises FileUploadComplete (after Load, before the page's button events).
    public class ASPxUploadControl : ASPxWebControl, IPostBackDataHandler
    {
        public event FileUploadCompleteEventHandler FileUploadComplete;

        public bool ShowUploadButton { get => (bool?)ViewState["ShowUploadButton"] ?? false; set => ViewState["ShowUploadButton"] = value; }
        private UploadedFile[] UploadedFiles = new UploadedFile[0];
        private bool HasFile => UploadedFiles.Any(f => f.IsValid);

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            if (Page?.Form != null) Page.Form.Enctype = "multipart/form-data";
            Page?.RegisterRequiresPostBack(this);
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Type, "file");
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            RenderDisabled(writer);
            writer.RenderBeginTag(HtmlTextWriterTag.Input);
            writer.RenderEndTag();
            if (ShowUploadButton)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Type, "submit");
                writer.AddAttribute(HtmlTextWriterAttribute.Value, "Upload");
                writer.RenderBeginTag(HtmlTextWriterTag.Input);
                writer.RenderEndTag();
            }
        }

        bool IPostBackDataHandler.LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            var files = Page.Request.Files;
            UploadedFiles = Enumerable.Range(0, files.Count).Where(i => files.GetKey(i) == UniqueID).Select(i => new UploadedFile(files[i])).ToArray();
            return HasFile;
        }

        void IPostBackDataHandler.RaisePostDataChangedEvent()
        {
            foreach (var file in UploadedFiles.Where(f => f.IsValid))
                FileUploadComplete?.Invoke(this, new FileUploadCompleteEventArgs(file));
        }
    }

    // Content holders: the controls declared inside a tab page, splitter pane or panel.
    public class ContentControl : Control { }
    public class PanelContent : ContentControl { }
    public class SplitterContentControl : ContentControl { }
    public class ContentControlCollection : Collection<ContentControl> { }

    [ParseChildren(true)]
    public abstract class ContentHolder
    {
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ContentControlCollection ContentCollection { get; } = new ContentControlCollection();
    }

    public class TabPage : ContentHolder
    {
        public string Text { get; set; } = "";
        public string Name { get; set; } = "";
        public bool Visible { get; set; } = true;
    }

    public class TabPageCollection : Collection<TabPage> { }

    // Each visible tab page's text as a heading, then its content.
    [ParseChildren(true)]
    [PersistChildren(false)]
    public class ASPxPageControl : ASPxWebControl, INamingContainer
    {
        public ASPxPageControl() : base(HtmlTextWriterTag.Div) { }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public TabPageCollection TabPages { get; } = new TabPageCollection();
        /// <summary>
        /// ActiveTabIndex is stored but never read, because RenderContents shows every visible tab.
        /// In DevExpress only the active tab's content is shown.
        /// </summary>
        public int ActiveTabIndex { get => (int?)ViewState["ActiveTabIndex"] ?? 0; set => ViewState["ActiveTabIndex"] = value; }

        protected override void CreateChildControls()
        {
            foreach (var page in TabPages) foreach (var c in page.ContentCollection) Controls.Add(c);
        }

        protected override void OnInit(EventArgs e) { EnsureChildControls(); base.OnInit(e); }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            foreach (var page in TabPages.Where(p => p.Visible))
            {
                writer.RenderBeginTag(HtmlTextWriterTag.H3);
                writer.Write(Encode(page.Text));
                writer.RenderEndTag();
                writer.RenderBeginTag(HtmlTextWriterTag.Div);
                foreach (var c in page.ContentCollection) c.RenderControl(writer);
                writer.RenderEndTag();
            }
        }
    }

    public class SplitterPane : ContentHolder
    {
        public string Name { get; set; } = "";
        public bool Visible { get; set; } = true;
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public SplitterPaneCollection Panes { get; } = new SplitterPaneCollection();
    }

    public class SplitterPaneCollection : Collection<SplitterPane> { }

    [ParseChildren(true)]
    [PersistChildren(false)]
    public class ASPxSplitter : ASPxWebControl, INamingContainer
    {
        public ASPxSplitter() : base(HtmlTextWriterTag.Div) { }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public SplitterPaneCollection Panes { get; } = new SplitterPaneCollection();

        private IEnumerable<SplitterPane> AllPanes(IEnumerable<SplitterPane> panes) => panes.SelectMany(p => new[] { p }.Concat(AllPanes(p.Panes)));

        protected override void CreateChildControls()
        {
            foreach (var pane in AllPanes(Panes)) foreach (var c in pane.ContentCollection) Controls.Add(c);
        }

        protected override void OnInit(EventArgs e) { EnsureChildControls(); base.OnInit(e); }

        protected override void RenderContents(HtmlTextWriter writer) => RenderPanes(writer, Panes);

        private void RenderPanes(HtmlTextWriter writer, IEnumerable<SplitterPane> panes)
        {
            foreach (var pane in panes.Where(p => p.Visible))
            {
                writer.RenderBeginTag(HtmlTextWriterTag.Div);
                foreach (var c in pane.ContentCollection) c.RenderControl(writer);
                RenderPanes(writer, pane.Panes);
                writer.RenderEndTag();
            }
        }
    }

    public class PanelContentCollection : Collection<PanelContent> { }

    // A panel whose Callback is raised by __doPostBack('<UniqueID>', '<parameter>').
    [ParseChildren(true)]
    [PersistChildren(false)]
    public class ASPxCallbackPanel : ASPxWebControl, INamingContainer, IPostBackEventHandler
    {
        public ASPxCallbackPanel() : base(HtmlTextWriterTag.Div) { }

        /// <summary>
        /// Callback is raised through RaisePostBackEvent during a full-page postback. In DevExpress
        /// it is raised during a callback request that refreshes only the panel.
        /// </summary>
        public event CallbackEventHandlerBase Callback;

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public PanelContentCollection PanelCollection { get; } = new PanelContentCollection();

        protected override void CreateChildControls()
        {
            foreach (var c in PanelCollection) Controls.Add(c);
        }

        protected override void OnInit(EventArgs e) { EnsureChildControls(); base.OnInit(e); }

        public void RaisePostBackEvent(string eventArgument) => Callback?.Invoke(this, new CallbackEventArgsBase(eventArgument));
    }

    public class TreeViewNode
    {
        public TreeViewNode() { }
        public TreeViewNode(string text) { Text = text; }
        public TreeViewNode(string text, string name) { Text = text; Name = name; }

        public string Text { get; set; } = "";
        public string Name { get; set; } = "";
        public bool Checked { get; set; }
        public bool Expanded { get; set; }
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public TreeViewNodeCollection Nodes { get; } = new TreeViewNodeCollection();
    }

    public class TreeViewNodeCollection : List<TreeViewNode>
    {
        public TreeViewNode Add(string text, string name) { var n = new TreeViewNode(text, name); Add(n); return n; }
    }

    // Nested lists of nodes, each with a check box when AllowCheckNodes; the nodes and their
    // check state are kept in view state and read back from the post.
    [ParseChildren(true)]
    [PersistChildren(false)]
    public class ASPxTreeView : ASPxWebControl, IPostBackDataHandler
    {
        public ASPxTreeView() : base(HtmlTextWriterTag.Div) { }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public TreeViewNodeCollection Nodes { get; } = new TreeViewNodeCollection();
        public bool AllowCheckNodes { get => (bool?)ViewState["AllowCheckNodes"] ?? false; set => ViewState["AllowCheckNodes"] = value; }

        private IEnumerable<TreeViewNode> All(IEnumerable<TreeViewNode> nodes) => nodes.SelectMany(n => new[] { n }.Concat(All(n.Nodes)));

        private static object[] Save(TreeViewNode n) => new object[] { n.Text, n.Name, n.Checked, n.Expanded, n.Nodes.Select(Save).ToArray() };
        private static TreeViewNode Restore(object[] s)
        {
            var n = new TreeViewNode((string)s[0], (string)s[1]) { Checked = (bool)s[2], Expanded = (bool)s[3] };
            n.Nodes.AddRange(((object[])s[4]).Cast<object[]>().Select(Restore));
            return n;
        }

        protected override object SaveViewState()
        {
            ViewState["Nodes"] = Nodes.Select(Save).ToArray();
            return base.SaveViewState();
        }

        protected override void LoadViewState(object savedState)
        {
            base.LoadViewState(savedState);
            if (ViewState["Nodes"] is object[] saved) { Nodes.Clear(); Nodes.AddRange(saved.Cast<object[]>().Select(Restore)); }
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            if (AllowCheckNodes && IsEnabled) Page?.RegisterRequiresPostBack(this);
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            var index = 0;
            RenderNodes(writer, Nodes, ref index);
        }

        private void RenderNodes(HtmlTextWriter writer, IEnumerable<TreeViewNode> nodes, ref int index)
        {
            writer.RenderBeginTag(HtmlTextWriterTag.Ul);
            foreach (var node in nodes)
            {
                writer.RenderBeginTag(HtmlTextWriterTag.Li);
                if (AllowCheckNodes)
                    writer.Write("<input type=\"checkbox\" name=\"{0}\" value=\"{1}\"{2} /> ", UniqueID, index, node.Checked ? " checked=\"checked\"" : "");
                index++;
                writer.Write(Encode(node.Text));
                if (node.Nodes.Count > 0) RenderNodes(writer, node.Nodes, ref index);
                writer.RenderEndTag();
            }
            writer.RenderEndTag();
        }

        bool IPostBackDataHandler.LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            var posted = new HashSet<string>(postCollection.GetValues(UniqueID) ?? new string[0]);
            var i = 0;
            foreach (var node in All(Nodes).ToList()) node.Checked = posted.Contains((i++).ToString());
            return false;
        }

        void IPostBackDataHandler.RaisePostDataChangedEvent() { }
    }
}
