// Stand-in for DevExpress (DevExpress.Web): the common base of the ASP.NET controls.
// Plain System.Web controls that render plain HTML and post back through ASP.NET's own __doPostBack.
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace DevExpress.Web
{
    public abstract class ASPxWebControl : WebControl
    {
        protected ASPxWebControl() : base(HtmlTextWriterTag.Span) { }
        protected ASPxWebControl(HtmlTextWriterTag tag) : base(tag) { }

        /// <summary>
        /// ClientInstanceName is only kept in view state and never rendered. DevExpress uses it as
        /// the name of the control's client-side object, which this stub never creates.
        /// </summary>
        public string ClientInstanceName { get => (string)ViewState["ClientInstanceName"] ?? ""; set => ViewState["ClientInstanceName"] = value; }
        public bool ClientEnabled { get => (bool?)ViewState["ClientEnabled"] ?? true; set => ViewState["ClientEnabled"] = value; }
        /// <summary>
        /// ClientVisible is stored but never rendered, so false does not hide the element. In
        /// DevExpress, false renders the control hidden on the client.
        /// </summary>
        public bool ClientVisible { get => (bool?)ViewState["ClientVisible"] ?? true; set => ViewState["ClientVisible"] = value; }
        public bool AutoPostBack { get => (bool?)ViewState["AutoPostBack"] ?? false; set => ViewState["AutoPostBack"] = value; }

        protected bool IsEditable => IsEnabled && ClientEnabled;

        // The script that posts the page back to this control with the given argument.
        protected string PostBackScript(string argument) => Page.ClientScript.GetPostBackEventReference(this, argument);

        protected static string Encode(string s) => System.Web.HttpUtility.HtmlEncode(s ?? "");
        protected static string AttrEncode(string s) => System.Web.HttpUtility.HtmlAttributeEncode(s ?? "");

        protected void RenderDisabled(HtmlTextWriter writer)
        {
            if (!IsEditable) writer.AddAttribute(HtmlTextWriterAttribute.Disabled, "disabled");
        }

        protected void RenderAutoPostBack(HtmlTextWriter writer, string clientEvent)
        {
            if (AutoPostBack && Page != null) writer.AddAttribute(clientEvent, PostBackScript(""));
        }
    }

    // Base of the editors that take their value back from the posted form.
    public abstract class ASPxEditBase : ASPxWebControl, IPostBackDataHandler
    {
        protected ASPxEditBase() { }
        protected ASPxEditBase(HtmlTextWriterTag tag) : base(tag) { }

        public event EventHandler ValueChanged;

        public string NullText { get => (string)ViewState["NullText"] ?? ""; set => ViewState["NullText"] = value; }
        public bool ReadOnly { get => (bool?)ViewState["ReadOnly"] ?? false; set => ViewState["ReadOnly"] = value; }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            if (Page != null && IsEditable && !ReadOnly) Page.RegisterRequiresPostBack(this);
        }

        // Reads the posted text; returns true when the value changed.
        protected abstract bool LoadPostValue(string posted, System.Collections.Specialized.NameValueCollection form);

        protected virtual void OnValueChanged(EventArgs e) => ValueChanged?.Invoke(this, e);

        bool IPostBackDataHandler.LoadPostData(string postDataKey, System.Collections.Specialized.NameValueCollection postCollection)
        {
            if (!IsEditable || ReadOnly) return false;
            return LoadPostValue(postCollection[postDataKey], postCollection);
        }

        void IPostBackDataHandler.RaisePostDataChangedEvent() => OnValueChanged(EventArgs.Empty);

        // An <input> named by the control, carrying the given value.
        protected void RenderInput(HtmlTextWriter writer, string type, string value)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Type, type);
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID + "_I");
            writer.AddAttribute(HtmlTextWriterAttribute.Value, value ?? "");
            if (NullText != "") writer.AddAttribute("placeholder", NullText);
            if (ReadOnly) writer.AddAttribute(HtmlTextWriterAttribute.ReadOnly, "readonly");
            RenderDisabled(writer);
            RenderAutoPostBack(writer, "onchange");
            writer.RenderBeginTag(HtmlTextWriterTag.Input);
            writer.RenderEndTag();
        }
    }
}
