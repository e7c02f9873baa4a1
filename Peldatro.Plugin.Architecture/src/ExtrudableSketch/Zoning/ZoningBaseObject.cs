/*
 * Base for zoning objects whose Build overloads are empty and whose mouse moves only record the
 * cursor in _currentPoint. ResolveInput prepares Input by reflection. Each property that carries a
 * FieldAttribute receives that attribute's default, which is taken from an options method when the
 * attribute names one. The input is then handed to the property window and marked as undrawn with
 * Id 0.
 */
using System;
using System.Linq;
using System.Reflection;
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Geometry;
using Peldatro.Plugin.Graphics;
using Peldatro.Plugin.Graphics.Views;
using Peldatro.Zoning.Application.Contracts.DTOs;
using Rhino.Geometry;
using Peldatro.Plugin.Graphics.Extensions;
using Peldatro.Sketch.UI.UserControls;


namespace Peldatro.Plugin.Architecture.RenderObjects.Sketch.ExtrudableSketch.Zoning
{
    public abstract class ZoningBaseObject : RenderObjectBase
    {
        protected Point3d _currentPoint;
        protected override bool _needGetPoint => false;

        protected override void OnMouseMove(Point3d point)
        {
            _currentPoint = point;
        }

        public override void Build()
        {
            
        }

        /// <summary>
        /// The cast yields null for an input that is not a ZoneBaseInput, and that null reaches the
        /// virtual overload below.
        /// </summary>
        public override void Build(IShapeInput shapeInput) => Build(shapeInput as ZoneBaseInput);

        public virtual void Build(ZoneBaseInput input)
        {

        }


        protected override void ResolveInput()
        {

            var properties = Input.GetType().GetProperties();
            foreach (var property in properties)
            {
                var filed = property.GetCustomAttribute<FieldAttribute>();
                if (filed != null)
                {
                    // When no default is given but an options method is named, that public method
                    // is called on Input by name, its string array becomes the options, and the
                    // first entry becomes the default. For example, an options method returning
                    // {"A","B"} makes "A" the default.
                    if (filed.DefaultValue.ToString().IsNullOrEmpty() && !filed.GetOptionsName.IsNullOrEmpty())
                    {
                        var getO = Input.GetType().GetMethod(filed.GetOptionsName);
                        filed.Options = getO.Invoke(Input, Array.Empty<object>()) as string[];
                        filed.DefaultValue = filed.Options.First();
                    }

                    if (!filed.DefaultValue.ToString().IsNullOrEmpty())
                    {
                        object target;
                        // Enum properties parse the default by member name. Other types go through
                        // Convert.ChangeType, so a default of "300" becomes 300 for an int
                        // property.
                        if (property.PropertyType.IsEnum)
                        {
                            target = Enum.Parse(property.PropertyType, filed.DefaultValue.ToString());
                        }
                        else
                        {
                            target = filed.DefaultValue;
                        }

                        property.SetValue(Input, Convert.ChangeType(target, property.PropertyType));
                    }
                }
            }

            if (Input is IPropertyWindow propertyWindow)
            {
                PropertyWindow.SetOrigins(new[] { propertyWindow });
            }

            Input.IsDrawn = false;
            // The furniture Builds skip their plane transform when Id is 0.
            Input.Id = 0;
        }
    }
}
