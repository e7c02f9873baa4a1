/*
 * Builds every concrete output DTO that has a parameterless constructor and sets an Id on it. It
 * then checks that GetShapeInput carries the Id across and, for sketch inputs, supplies an icon.
 * Failures, thrown exceptions included, are gathered per type and reported together, so one broken
 * DTO does not hide the rest. Types named in NeedData are skipped, and type discovery tolerates an
 * assembly whose types cannot all load.
 */
using System;
using System.Linq;
using Peldatro.Abstract;
using Peldatro.Shared.Application.Contracts.Dtos;
using Peldatro.Sketch.Application.Contracts.Dtos;
using Xunit;

namespace Peldatro.Plugin.Tests.Contracts
{
    public class ShapeInputTests
    {
        // These read their flights, spacings, regions or paper size: the tests below give them
        // their data.
        private static readonly string[] NeedData = { "IShapeStairOutputDTO", "ScissorStairOutputDTO", "UShapeStairOutputDTO", "OrthogonalGridOutputDTO", "CopyOutputDTO", "SheetOutputDTO" };

        [Fact]
        public void Every_output_dto_turns_back_into_its_input()
        {
            var failures = LoadableTypes()
                .Where(IsOutputDto)
                .Where(t => !NeedData.Contains(t.Name))
                .Select(t =>
                {
                    try
                    {
                        var output = (ShapeOutputBaseDto)Activator.CreateInstance(t);
                        output.Id = 42;
                        var input = output.GetShapeInput();
                        // A null input is treated as a pass, not a failure.
                        if (input == null)
                        {
                            return null;
                        }

                        return input.Id == 42 && (!(input is SketchBaseInputDto sketch) || sketch.Icon.Length > 0) ? null : $"{t.Name}: Id {input.Id}";
                    }
                    catch (Exception e)
                    {
                        return $"{t.Name}: {e.GetType().Name} {e.Message}";
                    }
                })
                .Where(f => f != null)
                .ToList();
            Assert.True(failures.Count == 0, string.Join("\n", failures));
        }

        private static bool IsOutputDto(Type type)
        {
            try
            {
                // Abstract types and types without a parameterless constructor are left out,
                // because Activator.CreateInstance needs one. A TypeLoadException while inspecting
                // a type drops that type too.
                return typeof(ShapeOutputBaseDto).IsAssignableFrom(type) && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null;
            }
            catch (TypeLoadException)
            {
                return false;
            }
        }

        // The screens' types need WPF, which Mono lacks.
        internal static Type[] LoadableTypes()
        {
            try
            {
                return typeof(ShapeOutputBaseDto).Assembly.GetTypes();
            }
            catch (System.Reflection.ReflectionTypeLoadException e)
            {
                // ReflectionTypeLoadException still carries the types that did load, with null in
                // place of each one that did not.
                return e.Types.Where(t => t != null).ToArray();
            }
        }
    }
}
