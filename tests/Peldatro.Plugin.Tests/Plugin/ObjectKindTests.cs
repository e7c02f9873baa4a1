using System;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using Peldatro.Abstract;
using Peldatro.Abstract.Enum;
using Peldatro.Plugin.Graphics;
using Peldatro.Plugin.Tests.Contracts;
using Xunit;

namespace Peldatro.Plugin.Tests.Plugin
{
    public class ObjectKindTests
    {
        // The zone views name what they show (a building, a floor, a typical floor, a unit, a
        // room), not the zone their command draws.
        private static readonly string[] ZoneViews = { "BuildingZoneObject", "UnitFloorZoneObject", "FloorZoneObject", "UnitBuildingZoneObject", "SuiteObject" };

        [Fact]
        public void Each_render_object_named_after_a_kind_draws_an_input_of_that_kind()
        {
            var checkedObjects = LoadableRenderObjects()
                .Where(t => !ZoneViews.Contains(t.Name))
                .Select(WithInput)
                .Where(r => r.Input != null && Enum.IsDefined(typeof(PeldatroObjectType), r.Object.EnglishName))
                .ToList();
            var failures = checkedObjects
                .Where(r => r.Input.ObjectType.ToString() != r.Object.EnglishName)
                .Select(r => $"{r.Object.GetType().Name} ({r.Object.EnglishName}): {r.Input.GetType().Name} is {r.Input.ObjectType}")
                .ToList();

            Assert.Contains(checkedObjects, r => r.Object.EnglishName == nameof(PeldatroObjectType.SingleDoor));
            Assert.True(failures.Count == 0, string.Join("\n", failures));
        }

        // A render object sets its Input before its base constructor runs; that one needs the
        // host's workspace, whose WPF panels Mono lacks, and fails here after the Input is set.
        private static (RenderObjectBase Object, IShapeInput Input) WithInput(Type type)
        {
            var renderObject = (RenderObjectBase)FormatterServices.GetUninitializedObject(type);
            try
            {
                type.GetConstructor(Type.EmptyTypes)?.Invoke(renderObject, null);
            }
            catch (TargetInvocationException)
            {
            }

            return (renderObject, renderObject.Input);
        }

        private static Type[] LoadableRenderObjects() => ShapeInputTests.LoadableTypes().Where(t =>
        {
            try
            {
                return typeof(RenderObjectBase).IsAssignableFrom(t) && !t.IsAbstract;
            }
            catch (TypeLoadException)
            {
                return false;
            }
        }).ToArray();
    }
}
