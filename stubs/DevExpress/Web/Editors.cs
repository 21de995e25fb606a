// Stand-in for DevExpress (DevExpress.Web): label, button, image, check box and the text, memo,
// date, time and spin editors, each rendered as plain HTML inputs and read back from the post.
using System;
using System.Collections.Specialized;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace DevExpress.Web
{
    public class ASPxLabel : ASPxWebControl
    {
        public string Text { get => (string)ViewState["Text"] ?? ""; set => ViewState["Text"] = value; }
        public bool EncodeHtml { get => (bool?)ViewState["EncodeHtml"] ?? true; set => ViewState["EncodeHtml"] = value; }

        protected override void RenderContents(HtmlTextWriter writer) => writer.Write(EncodeHtml ? Encode(Text) : Text);
    }

    public class ASPxButton : ASPxWebControl, IPostBackEventHandler
    {
        public event EventHandler Click;

        public ASPxButton() { AutoPostBack = true; }

        public string Text { get => (string)ViewState["Text"] ?? ""; set => ViewState["Text"] = value; }
        public bool CausesValidation { get => (bool?)ViewState["CausesValidation"] ?? true; set => ViewState["CausesValidation"] = value; }
        public string ValidationGroup { get => (string)ViewState["ValidationGroup"] ?? ""; set => ViewState["ValidationGroup"] = value; }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Type, AutoPostBack ? "submit" : "button");
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            writer.AddAttribute(HtmlTextWriterAttribute.Value, Text);
            RenderDisabled(writer);
            writer.RenderBeginTag(HtmlTextWriterTag.Input);
            writer.RenderEndTag();
        }

        public void RaisePostBackEvent(string eventArgument)
        {
            if (!IsEditable) return;
            if (CausesValidation) Page.Validate(ValidationGroup);
            Click?.Invoke(this, EventArgs.Empty);
        }
    }

    public class ASPxImage : ASPxWebControl
    {
        public ASPxImage() : base(HtmlTextWriterTag.Img) { }

        public string ImageUrl { get => (string)ViewState["ImageUrl"] ?? ""; set => ViewState["ImageUrl"] = value; }
        public string AlternateText { get => (string)ViewState["AlternateText"] ?? ""; set => ViewState["AlternateText"] = value; }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            base.AddAttributesToRender(writer);
            if (ImageUrl != "") writer.AddAttribute(HtmlTextWriterAttribute.Src, ResolveClientUrl(ImageUrl));
            writer.AddAttribute(HtmlTextWriterAttribute.Alt, AlternateText);
        }
    }

    public class ASPxCheckBox : ASPxEditBase
    {
        public event EventHandler CheckedChanged;

        public bool Checked { get => (bool?)ViewState["Checked"] ?? false; set => ViewState["Checked"] = value; }
        public string Text { get => (string)ViewState["Text"] ?? ""; set => ViewState["Text"] = value; }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Type, "checkbox");
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID + "_I");
            writer.AddAttribute(HtmlTextWriterAttribute.Value, "on");
            if (Checked) writer.AddAttribute(HtmlTextWriterAttribute.Checked, "checked");
            RenderDisabled(writer);
            if (ReadOnly) writer.AddAttribute(HtmlTextWriterAttribute.Onclick, "return false;");
            RenderAutoPostBack(writer, "onclick");
            writer.RenderBeginTag(HtmlTextWriterTag.Input);
            writer.RenderEndTag();
            if (Text != "")
            {
                writer.AddAttribute(HtmlTextWriterAttribute.For, ClientID + "_I");
                writer.RenderBeginTag(HtmlTextWriterTag.Label);
                writer.Write(Encode(Text));
                writer.RenderEndTag();
            }
        }

        protected override bool LoadPostValue(string posted, NameValueCollection form)
        {
            var value = posted != null;
            if (value == Checked) return false;
            Checked = value;
            return true;
        }

        protected override void OnValueChanged(EventArgs e)
        {
            CheckedChanged?.Invoke(this, e);
            base.OnValueChanged(e);
        }
    }

    public class ASPxTextBoxBase : ASPxEditBase
    {
        public event EventHandler TextChanged;

        public virtual string Text { get => (string)ViewState["Text"] ?? ""; set => ViewState["Text"] = value; }
        public int MaxLength { get => (int?)ViewState["MaxLength"] ?? 0; set => ViewState["MaxLength"] = value; }
        public bool Password { get => (bool?)ViewState["Password"] ?? false; set => ViewState["Password"] = value; }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            if (MaxLength > 0) writer.AddAttribute(HtmlTextWriterAttribute.Maxlength, MaxLength.ToString());
            RenderInput(writer, Password ? "password" : "text", Password ? "" : Text);
        }

        protected override bool LoadPostValue(string posted, NameValueCollection form)
        {
            if (posted == null || posted == Text) return false;
            Text = posted;
            return true;
        }

        protected override void OnValueChanged(EventArgs e)
        {
            TextChanged?.Invoke(this, e);
            base.OnValueChanged(e);
        }
    }

    public class ASPxTextBox : ASPxTextBoxBase { }

    public class ASPxMemo : ASPxTextBoxBase
    {
        public int Rows { get => (int?)ViewState["Rows"] ?? 4; set => ViewState["Rows"] = value; }

        /// <summary>
        /// This textarea rendering writes no maxlength or placeholder attribute, so MaxLength and
        /// NullText have no effect on ASPxMemo here. DevExpress applies both to its memo editor.
        /// </summary>
        protected override void RenderContents(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
            writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID + "_I");
            writer.AddAttribute(HtmlTextWriterAttribute.Rows, Rows.ToString());
            if (ReadOnly) writer.AddAttribute(HtmlTextWriterAttribute.ReadOnly, "readonly");
            RenderDisabled(writer);
            RenderAutoPostBack(writer, "onchange");
            writer.RenderBeginTag(HtmlTextWriterTag.Textarea);
            writer.Write(Encode(Text));
            writer.RenderEndTag();
        }
    }

    // Date editor: the date is shown and typed as text in EditFormatString (or the culture's short
    // date, with the time when the date has one); an empty box is DateTime.MinValue / null.
    public class ASPxDateEdit : ASPxEditBase
    {
        public event EventHandler DateChanged;

        public DateTime Date { get => (DateTime?)ViewState["Date"] ?? DateTime.MinValue; set => ViewState["Date"] = value; }
        public string EditFormatString { get => (string)ViewState["EditFormatString"] ?? ""; set => ViewState["EditFormatString"] = value; }

        public string Text
        {
            get => Date == DateTime.MinValue ? "" : Date.ToString(EditFormatString != "" ? EditFormatString : Date.TimeOfDay == TimeSpan.Zero ? "d" : "g");
            set => Date = ParseDate(value, DateTime.MinValue);
        }

        internal static DateTime ParseDate(string text, DateTime fallback)
        {
            if (string.IsNullOrWhiteSpace(text)) return DateTime.MinValue;
            if (DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out var d)) return d;
            if (DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out d)) return d;
            return fallback;
        }

        protected override void RenderContents(HtmlTextWriter writer) => RenderInput(writer, "text", Text);

        protected override bool LoadPostValue(string posted, NameValueCollection form)
        {
            if (posted == null || posted == Text) return false;
            var d = ParseDate(posted, Date);
            if (d == Date) return false;
            Date = d;
            return true;
        }

        protected override void OnValueChanged(EventArgs e)
        {
            DateChanged?.Invoke(this, e);
            base.OnValueChanged(e);
        }
    }

    // Time editor: shows and takes the time of DateTime as HH:mm (or EditFormatString), keeping its date.
    public class ASPxTimeEdit : ASPxEditBase
    {
        public event EventHandler DateChanged;

        public DateTime DateTime { get => (DateTime?)ViewState["DateTime"] ?? DateTime.MinValue; set => ViewState["DateTime"] = value; }
        public object Value { get => DateTime; set => DateTime = value == null || value is DBNull ? DateTime.MinValue : Convert.ToDateTime(value); }
        public string EditFormatString { get => (string)ViewState["EditFormatString"] ?? ""; set => ViewState["EditFormatString"] = value; }

        public string Text
        {
            get => DateTime.ToString(EditFormatString != "" ? EditFormatString : "HH:mm");
            set => DateTime = Parse(value);
        }

        private DateTime Parse(string text)
        {
            if (TimeSpan.TryParse(text, CultureInfo.InvariantCulture, out var t) && t < TimeSpan.FromDays(1)) return DateTime.Date + t;
            return DateTime.TryParse(text, out var d) ? DateTime.Date + d.TimeOfDay : DateTime;
        }

        protected override void RenderContents(HtmlTextWriter writer) => RenderInput(writer, "text", Text);

        protected override bool LoadPostValue(string posted, NameValueCollection form)
        {
            if (posted == null || posted == Text) return false;
            var d = Parse(posted);
            if (d == DateTime) return false;
            DateTime = d;
            return true;
        }

        protected override void OnValueChanged(EventArgs e)
        {
            DateChanged?.Invoke(this, e);
            base.OnValueChanged(e);
        }
    }

    // Number editor: Value is the decimal number (null when empty), kept within MinValue..MaxValue
    // when a range is set.
    public class ASPxSpinEdit : ASPxEditBase
    {
        public decimal MinValue { get => (decimal?)ViewState["MinValue"] ?? 0; set => ViewState["MinValue"] = value; }
        public decimal MaxValue { get => (decimal?)ViewState["MaxValue"] ?? 0; set => ViewState["MaxValue"] = value; }
        public decimal Number { get => (decimal?)Value ?? 0; set => Value = value; }

        public object Value
        {
            get => ViewState["Value"];
            set
            {
                if (value == null || value is DBNull || value as string == "") { ViewState["Value"] = null; return; }
                var n = Convert.ToDecimal(value, CultureInfo.CurrentCulture);
                if (MaxValue > MinValue) n = Math.Min(MaxValue, Math.Max(MinValue, n));
                ViewState["Value"] = n;
            }
        }

        public string Text
        {
            get => ((decimal?)Value)?.ToString(CultureInfo.CurrentCulture) ?? "";
            set => Value = decimal.TryParse(value, NumberStyles.Number, CultureInfo.CurrentCulture, out var n) || decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out n) ? (object)n : null;
        }

        protected override void RenderContents(HtmlTextWriter writer) => RenderInput(writer, "text", Text);

        protected override bool LoadPostValue(string posted, NameValueCollection form)
        {
            if (posted == null || posted == Text) return false;
            var old = Value;
            Text = posted;
            return !Equals(old, Value);
        }
    }
}
