using System.CodeDom;
using System.Web.Compilation;
using System.Web.UI;
using time.track.logic.Resources.Localization;

/// <summary>
/// Lets a view take a control's text from the Resx strings in the user's language:
/// <c>Text="&lt;%$ Resx:Consult %&gt;"</c> reads <c>Resx.Consult</c> (registered in web.config).
/// </summary>
[ExpressionPrefix("Resx")]
public class ResxExpressionBuilder : ExpressionBuilder
{
    public override CodeExpression GetCodeExpression(BoundPropertyEntry entry, object parsedData, ExpressionBuilderContext context)
    {
        return new CodePropertyReferenceExpression(new CodeTypeReferenceExpression(typeof(Resx)), entry.Expression.Trim());
    }
}
