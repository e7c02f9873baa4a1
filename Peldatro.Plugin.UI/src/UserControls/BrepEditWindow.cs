using System;
using System.Linq;
using System.Net.Http;
using System.Windows.Controls;
using Peldatro.Abstract;
using Peldatro.Common;
using Peldatro.Plugin.Common;
using Peldatro.Plugin.UI.ViewModel;
using Peldatro.Shared.Application.Contracts.Dtos;
using Serilog;

namespace Peldatro.Plugin.UI.UserControls
{
    /// <summary>
    /// The face-editing panel: shows the shape being edited; each tool button raises
    /// Events.TriggerShapePropertyWindowEvent with the tool's name and the shape (the material tool
    /// also with the material chosen from the project's cladding materials); commit and cancel
    /// raise OnClickCommit.
    /// </summary>
    public class BrepEditWindow : UserControl
    {
        private static readonly (string Label, string Tool)[] Tools =
        {
            ("平开扇", "SideOpen"), ("推拉扇", "SlideOpen"), ("翻转面", "Reverse"), ("水平分割线", "DrawHorizontalLine"),
            ("竖直分割线", "DrawVerticalLine"), ("擦除分割线", "EraseLine"), ("画分割线", "DrawLine")
        };

        private readonly TextBlock _name = new TextBlock();

        private readonly ComboBox _materials = new ComboBox { DisplayMemberPath = nameof(MaterialView.MaterialName) };

        public BrepEditWindow()
        {
            Instance = this;
            var panel = new StackPanel { Children = { _name } };
            foreach (var (label, tool) in Tools)
            {
                panel.Children.Add(Dialogs.Command(label, () => Events.TriggerShapePropertyWindowEvent(tool, Shape)));
            }

            _materials.DropDownOpened += (s, e) => LoadMaterials();
            panel.Children.Add(_materials);
            panel.Children.Add(Dialogs.Command("赋材质", () =>
            {
                if (_materials.SelectedItem is MaterialView material)
                {
                    Events.TriggerShapePropertyWindowEvent("SetMaterial", Shape, material);
                }
            }));
            panel.Children.Add(Dialogs.Command("提交", () => Commit(true)));
            panel.Children.Add(Dialogs.Command("取消", () => Commit(false)));
            Content = panel;
        }

        public static BrepEditWindow Instance { get; private set; }

        public IShapeInput Shape { get; private set; }

        public void SetShape(IShapeInput shape)
        {
            Shape = shape;
            _name.Text = shape?.DisplayName;
        }

        /// <summary>
        /// The material list: the open project's cladding materials, read when it is opened (their
        /// elevation hatch is the general drawing's, their section hatch the detail drawing's). A
        /// failed read leaves the list as it was; the other tools don't need it.
        /// </summary>
        private void LoadMaterials()
        {
            try
            {
                var page = PeldatroClientCommunication.HttpGet<PageModelDto<CladdingMaterialDto>>(
                    $"/proj/claddingmaterials/detaillist?ProjectId={UserLogInfos.GetInfos().ProjectId}&PageIndex=1&PageSize=100");
                _materials.ItemsSource = page?.Data.Select(m => new MaterialView
                {
                    Id = m.Id,
                    MaterialName = m.Name,
                    MaterialFileUrl = m.TexturingFileUrl,
                    GeneralHatchName = m.ElevationHatchPatternName,
                    GeneralHatchContent = m.ElevationHatchPatternContent,
                    DetailHatchName = m.SectionHatchPatternName,
                    DetailHatchContent = m.SectionHatchPatternContent
                }).ToList();
            }
            catch (HttpRequestException e)
            {
                Log.Warning(e.Message);
            }
        }

        /// <summary>
        /// The commit button: true keeps the edit; the cancel button: false.
        /// </summary>
        public void Commit(bool keep) => OnClickCommit?.Invoke(keep);

        public static event Action<bool> OnClickCommit;
    }
}
