using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Peldatro.Plugin.UI.ViewModel;
using Peldatro.Project.Application.Contracts.Dtos;
using Peldatro.Sketch.UI.ViewModel;

namespace Peldatro.Sketch.UI
{
    /// <summary>
    /// The busy window shown while a change is committed.
    /// </summary>
    public class ProgressWindow : Window
    {
        public ProgressWindow()
        {
            Title = "请稍候";
            WindowStyle = WindowStyle.ToolWindow;
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            Content = new ProgressBar { IsIndeterminate = true, Width = 200, Height = 16 };
        }
    }

    /// <summary>
    /// The beam generation window: button 0 removes the generated beams, buttons 1 to 8 generate
    /// them; each raises OnRun with its index.
    /// </summary>
    public class GenerateBeamUi : Window
    {
        private static readonly string[] Names = { "删除已有梁", "生成主梁", "由楼层房间生成主梁", "由阳台生成主梁", "补充主梁一", "补充主梁二", "生成次梁", "补充次梁", "更新卫生间梁" };

        public GenerateBeamUi()
        {
            Title = "生成梁";
            SizeToContent = SizeToContent.WidthAndHeight;
            var panel = new StackPanel();
            for (var i = 0; i < Names.Length; i++)
            {
                var index = i;
                var button = new Button { Content = Names[i] };
                button.Click += (s, e) => Run(index);
                panel.Children.Add(button);
            }

            Content = panel;
        }

        public void Run(int index) => OnRun?.Invoke(index);

        public event Action<int> OnRun;
    }

    /// <summary>
    /// The floors of the open building, read from FloorModel, the navigation panel's floor list;
    /// LoadFloorOver is raised once they are loaded.
    /// </summary>
    public class FloorViewer : FrameworkElement
    {
        public FloorViewer()
        {
            Instance = this;
        }

        public static FloorViewer Instance { get; private set; }

        public List<TypicalFloorModel> Floors => FloorModel.Floorlist.Select(f => new TypicalFloorModel { Id = f.Id, Name = f.Name }).ToList();

        public static void LoadFloors(IEnumerable<TypicalFloorsDto> floors, long currentFloorId)
        {
            FloorModel.Load(floors, currentFloorId);
            LoadFloorOver?.Invoke();
        }

        public static event Action LoadFloorOver;
    }
}

namespace Peldatro.Sketch.UI.ViewModel
{
    /// <summary>
    /// A typical floor of the floor viewer.
    /// </summary>
    public class TypicalFloorModel
    {
        public long Id { get; set; }

        public string Name { get; set; }
    }
}
