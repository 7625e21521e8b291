// Stand-in for Xamarin.Forms (XAML markup extension): {ConstraintExpression ...} builds a RelativeLayout Constraint.
using System;
using Xamarin.Forms.Xaml;

namespace Xamarin.Forms
{
    public class ConstraintExpression : IMarkupExtension<Constraint>
    {
        public double Constant { get; set; }
        public string ElementName { get; set; }
        public double Factor { get; set; } = 1;
        public string Property { get; set; }
        public ConstraintType Type { get; set; }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);

        public Constraint ProvideValue(IServiceProvider serviceProvider)
        {
            if (Type == ConstraintType.Constant) return Constraint.Constant(Constant);
            var getter = typeof(View).GetProperty(Property) ?? throw new XamlParseException($"ConstraintExpression: View has no property {Property}");
            if (Type == ConstraintType.RelativeToParent) return Constraint.RelativeToParent(p => (double)getter.GetValue(p) * Factor + Constant);
            // Named views are found only when the service provider is XamlLoader; Xamarin.Forms
            // looks them up through its name-scope services instead.
            var view = (serviceProvider as XamlLoader)?.FindByName(ElementName) as View ?? throw new XamlParseException($"ConstraintExpression: no view named {ElementName}");
            return Constraint.RelativeToView(view, (p, v) => (double)getter.GetValue(v) * Factor + Constant);
        }
    }
}
