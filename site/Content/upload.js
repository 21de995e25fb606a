// The file box's onchange that a page's code sets (PanelAddAbsences: UploadFileDocument(this); the SAP imports: UploadFile(this)):
// choosing a file posts it through the view's own ButtonUploadDocument, whose server handler saves it, as pressing that button would.
function UploadFile(input) { if (input.value) input.form.querySelector('[name$="ButtonUploadDocument"]').click(); }
var UploadFileDocument = UploadFile;
