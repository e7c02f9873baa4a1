/*
 * Tests PropertyRow.Of, which turns objects implementing IPropertyWindow into property-grid rows
 * with a name, label, group, options, value and read-only flag, and tests the rows' Set and Click.
 * Set parses text into the property's type and returns a map from each drawn object it changed to
 * that property's name and old value, for a caller to commit. An empty map means there is nothing
 * to commit, as after a failed parse, an edit to a read-only row, or a change to an undrawn
 * object. For several objects only the shared rows remain, and a row's value is null where the
 * objects differ. Some rows report their edit under a parent property, such as a stair's flight
 * table or a beam's section.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Peldatro.Abstract;
using Peldatro.Documentation.Application.Contracts.DTOs;
using Peldatro.Sketch.Application.Contracts.Dtos;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.AccessoryStructure;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Column;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.Wall;
using Peldatro.Sketch.Application.Contracts.Dtos.ExtrudableSketch.WallOpening;
using Peldatro.Sketch.Application.Contracts.Dtos.Furniture.Input;
using Peldatro.Sketch.Application.Contracts.Dtos.Furniture.Input.WaterAppliance;
using Peldatro.Sketch.Application.Contracts.Dtos.Section;
using Peldatro.Sketch.UI.ViewModel;
using Xunit;

namespace Peldatro.Plugin.Tests.Plugin
{
    public class PropertyRowTests
    {
        [Fact]
        public void A_sheet_shows_a_row_for_each_field_by_group_with_its_choices()
        {
            var rows = PropertyRow.Of(new IPropertyWindow[] { new SheetInputDTO { Name = "一层平面", StringScale = "1:100" } });

            // Rows come grouped and in field order. SheetSubSetName is read-only, and a choice row
            // such as the paper size carries its options.
            Assert.Equal(new[] { "Name", "SheetSubSetName", "PaperSizeName", "StringScale", "LandscapeName" }, rows.Select(r => r.Name));
            Assert.Equal(new[] { "基本", "基本", "其他", "其他", "其他" }, rows.Select(r => r.Group));
            Assert.True(rows[1].ReadOnly);
            Assert.Null(rows[0].Options);
            Assert.Contains("A1", rows[2].Options);
            Assert.Equal("1:100", rows[3].Value);
        }

        [Fact]
        public void Objects_of_different_kinds_share_only_the_rows_they_all_have()
        {
            var rows = PropertyRow.Of(new IPropertyWindow[] { new SheetInputDTO { StringScale = "1:100" }, new DrawingInputDTO { StringScale = "1:50" } });

            // A drawing lacks the paper-size and orientation rows, so three shared rows remain.
            // The scales 1:100 and 1:50 differ, so the shared scale row shows null.
            Assert.Equal(new[] { "Name", "SheetSubSetName", "StringScale" }, rows.Select(r => r.Name));
            Assert.Null(rows[2].Value);
        }

        [Fact]
        public void A_wall_s_height_option_is_a_check_row_and_choosing_custom_makes_its_height_editable()
        {
            var wall = new WallInputDto { Height = 3000, IsDrawn = true };
            var option = PropertyRow.Of(new IPropertyWindow[] { wall }).Single(r => r.Name == "HeightOption");

            Assert.Equal(("高度", "几何参数"), (option.Label, option.Group));
            Assert.Equal(new object[] { "取层高", "自定" }, option.Options);
            // While the height option holds its first choice, Height refuses the edit and reports
            // nothing.
            Assert.Empty(PropertyRow.Of(new IPropertyWindow[] { wall }).Single(r => r.Name == "Height").Set("3300"));
            // Choosing the custom option reports the option's old value, the first choice, as the
            // change to commit.
            Assert.Equal(("HeightOption", (object)"取层高"), option.Set("自定").Single().Value);
            // Height is now editable, so the same text goes through and sets it.
            PropertyRow.Of(new IPropertyWindow[] { wall }).Single(r => r.Name == "Height").Set("3300");
            Assert.Equal(3300, wall.Height);
        }

        [Fact]
        public void Choosing_an_opening_s_range_commits_nothing_and_its_next_edit_goes_to_every_instance_of_its_number()
        {
            var opening = new WallOpeningInputDTO { Width = 900, IsDrawn = true };
            var rows = PropertyRow.Of(new IPropertyWindow[] { opening });

            // Picking the apply range sets UpdateWhenSameSN on the opening but returns no change.
            // The width edit that follows then reports the old width of 900.
            Assert.Empty(rows.Single(r => r.Name == "ApplyRange").Set("编号下所有实例"));
            Assert.True(opening.UpdateWhenSameSN);
            Assert.Equal(("Width", (object)900), rows.Single(r => r.Name == "Width").Set("1200").Single().Value);
        }

        [Fact]
        public void An_edit_reports_each_changed_drawn_object_with_its_old_value_and_runs_its_change_method_and_an_undrawn_one_changes_alone()
        {
            var single = new GasStoveInputDto { Id = 1, StyleType = "单灶头", Length = 370, IsDrawn = true };
            var doubled = new GasStoveInputDto { Id = 2, StyleType = "双灶头", Length = 730, IsDrawn = true };
            var undrawn = new GasStoveInputDto { StyleType = "双灶头", Length = 730 };
            // The three stoves differ in StyleType, so the shared row's value is null.
            var row = PropertyRow.Of(new IPropertyWindow[] { single, doubled, undrawn }).Single(r => r.Name == "StyleType");

            Assert.Null(row.Value);
            // The stove already on the chosen style is left unreported. The other drawn stove is
            // reported with its old style. The undrawn stove changes without being reported. The
            // change method sets Length to 370 on each stove it changes.
            var changes = row.Set("单灶头");

            Assert.Equal(new IPropertyWindow[] { doubled }, changes.Keys);
            Assert.Equal(("StyleType", (object)"双灶头"), changes[doubled]);
            Assert.Equal((370, 370), (doubled.Length, undrawn.Length));
        }

        [Fact]
        public void A_U_stair_shows_its_flights_as_rows_and_a_flight_s_risers_are_taken_from_the_next()
        {
            var stair = new UShapeStairInputDTO { IsDrawn = true };
            // FlightSettingsView is a table row whose Items are flights, each with a name and its
            // own editable columns.
            var flights = PropertyRow.Of(new IPropertyWindow[] { stair }).Single(r => r.Name == "FlightSettingsView").Items;

            Assert.Equal(new[] { "梯段1", "梯段2" }, flights.Select(f => f.name));
            Assert.Equal(new[] { "踏高数量", "前置平台长度", "后置平台长度" }, flights[0].columns.Select(c => c.Label));
            // Editing the first flight's riser count is reported under FlightSettingsView.
            // Afterwards the flights hold 12 and 8 risers.
            Assert.Equal("FlightSettingsView", flights[0].columns[0].Set("12").Single().Value.propertyName);
            Assert.Equal(new[] { 12, 8 }, stair.Flights.Select(f => f.RisersCount));
        }

        [Fact]
        public void A_beam_shows_its_section_s_rows_and_an_edit_of_its_size_is_handed_on_as_the_beam_s()
        {
            var section = new SolidRectangleSection();
            var beam = new TieBeamInputDTO { RodSection = section, IsDrawn = true };
            // The group picks out the section's Height row, telling it apart from any Height row
            // of the beam itself.
            var height = PropertyRow.Of(new IPropertyWindow[] { beam }).Single(r => r.Name == "Height" && r.Group == "实心矩形截面");

            // The edit is reported as a change of the beam's RodSection, with the section object
            // itself as the value. The section renames itself to 200*600, and the beam's Height
            // follows at 600.
            Assert.Equal(("RodSection", (object)section), height.Set("600").Single().Value);
            Assert.Equal(("200*600", 600), (section.Name, beam.Height));
        }

        [Fact]
        public void A_column_s_button_runs_its_method_which_raises_the_event_its_command_listens_to()
        {
            var column = new SquareColumnInputDTO { IsDrawn = true };
            // The button row is found by its label. Clicking it returns no change; instead it
            // raises the shared event with the column as its only parameter.
            var button = PropertyRow.Of(new IPropertyWindow[] { column }).Single(r => r.Label == "单点设柱");
            var raised = new List<(string name, object[] parameters)>();
            Action<string, object[]> listen = (name, parameters) => raised.Add((name, parameters));
            Events.OnShapePropertyWindowEventTrigered += listen;
            try
            {
                Assert.Equal("操作", button.Group);
                Assert.Empty(button.Click());
            }
            finally
            {
                // The static event is unsubscribed in finally, so the handler cannot outlive this
                // test even if an assertion fails.
                Events.OnShapePropertyWindowEventTrigered -= listen;
            }

            Assert.Same(column, raised.Single(r => r.name == "SetSquareColumnAtPoint").parameters.Single());
        }

        [Fact]
        public void Typed_text_is_read_as_the_property_type_and_read_only_rows_refuse_edits()
        {
            var bathtub = new BathtubInputDto { Length = 1800, IsDrawn = true };
            var rows = PropertyRow.Of(new IPropertyWindow[] { bathtub });
            var length = rows.Single(r => r.Name == "Length");

            // Text that does not parse as Length's type changes nothing. 1750 parses and reports
            // the old value of 1800.
            Assert.Empty(length.Set("长"));
            Assert.Equal(("Length", (object)1800), length.Set("1750").Single().Value);
            Assert.Equal(1750, bathtub.Length);
            // The bathtub's Name row is read-only, so Set returns no change.
            Assert.Empty(rows.Single(r => r.Name == "Name").Set("浴盆"));
        }
    }
}
