// Stand-in for RhinoCommon's Rhino.Input and Rhino.Input.Custom (see README.md, "Stand-ins").
// There is no user here: every Get hands back the next value that the caller of the stand-in put
// in InputScript (a Point3d, a number, an object of the document, an option's name or a GetResult), or Cancel when
// none is left.
using System;
using System.Collections.Generic;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;

namespace Rhino.Input
{
    public enum GetResult
    {
        NoResult,
        Cancel,
        Nothing,
        Option,
        Number,
        Point,
        Object
    }
}

namespace Rhino.Input.Custom
{
    /// <summary>
    /// The answers that the next Get calls hand back, in order.
    /// </summary>
    public static class InputScript
    {
        private static readonly Queue<object> _answers = new Queue<object>();

        public static void Enqueue(params object[] answers)
        {
            foreach (var answer in answers)
            {
                _answers.Enqueue(answer);
            }
        }

        public static void Clear() => _answers.Clear();

        internal static object Next() => _answers.Count > 0 ? _answers.Dequeue() : null;
    }

    public class CommandLineOption
    {
        internal CommandLineOption(string englishName, int index)
        {
            EnglishName = englishName;
            Index = index;
        }

        public string EnglishName { get; }

        public int Index { get; }
    }

    public class OptionToggle
    {
        public OptionToggle(bool initialValue, UI.LocalizeStringPair offValue, UI.LocalizeStringPair onValue)
        {
            CurrentValue = initialValue;
        }

        public bool CurrentValue { get; set; }
    }

    public class GetBaseClass : IDisposable
    {
        private readonly List<string> _options = new List<string>();
        private readonly List<ObjRef> _objects = new List<ObjRef>();
        private GetResult _result = GetResult.NoResult;
        private Point3d _point = Point3d.Unset;
        private double _number;
        private CommandLineOption _option;

        public string Prompt { get; private set; }

        public int ObjectCount => _objects.Count;

        public void SetCommandPrompt(string prompt) => Prompt = prompt;

        public void AcceptNumber(bool enable, bool acceptZero)
        {
        }

        public void AcceptEnterWhenDone(bool enable)
        {
        }

        public void AcceptCustomMessage(bool enable)
        {
        }

        public void EnableTransparentCommands(bool enable)
        {
        }

        public int AddOption(string englishOption)
        {
            _options.Add(englishOption);
            return _options.Count;
        }

        public int AddOptionToggle(UI.LocalizeStringPair optionName, ref OptionToggle toggleValue)
        {
            _options.Add(optionName.English);
            return _options.Count;
        }

        public void ClearCommandOptions() => _options.Clear();

        public GetResult Result() => _result;

        public Result CommandResult()
        {
            return _result switch
            {
                GetResult.Cancel => Commands.Result.Cancel,
                GetResult.Nothing => Commands.Result.Nothing,
                _ => Commands.Result.Success
            };
        }

        public Point3d Point() => _point;

        internal void SetPoint(Point3d point) => _point = point;

        public double Number() => _number;

        public CommandLineOption Option() => _option;

        public ObjRef Object(int index) => _objects[index];

        /// <summary>
        /// Takes the next scripted answer, or Cancel when none is left.
        /// </summary>
        internal GetResult Take()
        {
            var answer = InputScript.Next();
            switch (answer)
            {
                case Point3d point:
                    _point = point;
                    _result = GetResult.Point;
                    break;
                case double number:
                    _number = number;
                    _result = GetResult.Number;
                    break;
                case int number:
                    _number = number;
                    _result = GetResult.Number;
                    break;
                case ObjRef objRef:
                    _objects.Add(objRef);
                    _result = GetResult.Object;
                    break;
                case RhinoObject rhinoObject:
                    _objects.Add(new ObjRef(rhinoObject));
                    _result = GetResult.Object;
                    break;
                case string option when _options.Contains(option):
                    _option = new CommandLineOption(option, _options.IndexOf(option) + 1);
                    _result = GetResult.Option;
                    break;
                case GetResult result:
                    _result = result;
                    break;
                default:
                    _result = GetResult.Cancel;
                    break;
            }

            return _result;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }

    /// <summary>
    /// The cursor's point while a point is being picked, with the active view's pipeline to draw
    /// the preview on.
    /// </summary>
    public class GetPointDrawEventArgs : Display.DrawEventArgs
    {
        internal GetPointDrawEventArgs(GetPoint source, Point3d currentPoint) : base(new Display.DisplayPipeline(RhinoDoc.ActiveDoc.Views.ActiveView.ActiveViewport))
        {
            Source = source;
            CurrentPoint = currentPoint;
        }

        public GetPoint Source { get; }

        public Point3d CurrentPoint { get; }
    }

    public class GetPoint : GetBaseClass
    {
        public event EventHandler<GetPointDrawEventArgs> DynamicDraw;

        public Point3d BasePoint { get; private set; } = Point3d.Unset;

        public void SetBasePoint(Point3d basePoint, bool showDistanceInStatusBar) => BasePoint = basePoint;

        public void DrawLineFromPoint(Point3d startPoint, bool showDistanceInStatusBar)
        {
        }

        private Brep _onBrep;

        /// <summary>
        /// Keeps the point on the brep: with no cursor here, a scripted point stands for the spot
        /// under it, and the pick is the brep's point nearest to it.
        /// </summary>
        public bool Constrain(Brep brep, int wireDensity, int meshDensity, bool allowPickingPointOffObject)
        {
            _onBrep = brep;
            return brep != null;
        }

        /// <summary>
        /// Takes the next scripted answer. A point is first shown to the dynamic draw, as the
        /// cursor would be on its way there.
        /// </summary>
        public GetResult Get()
        {
            var result = Take();
            if (result == GetResult.Point)
            {
                if (_onBrep != null && _onBrep.ClosestPoint(Point(), out var onBrep, out _, out _, out _, 0, out _))
                {
                    SetPoint(onBrep);
                }

                OnDynamicDraw(new GetPointDrawEventArgs(this, Point()));
            }

            return result;
        }

        protected virtual void OnDynamicDraw(GetPointDrawEventArgs e)
        {
            DynamicDraw?.Invoke(this, e);
        }
    }

    public class GetLine : GetBaseClass
    {
        /// <summary>
        /// Two scripted points make the line.
        /// </summary>
        public Result Get(out Line line)
        {
            line = Line.Unset;
            if (Take() != GetResult.Point)
            {
                return Commands.Result.Cancel;
            }

            var from = Point();
            if (Take() != GetResult.Point)
            {
                return Commands.Result.Cancel;
            }

            line = new Line(from, Point());
            return Commands.Result.Success;
        }
    }

    public class GetPolyline : GetBaseClass
    {
        /// <summary>
        /// Scripted points make the polyline, up to the first answer that is not a point.
        /// </summary>
        public Result Get(out Polyline polyline)
        {
            polyline = new Polyline();
            while (Take() == GetResult.Point)
            {
                polyline.Add(Point());
            }

            return polyline.Count > 1 ? Commands.Result.Success : Commands.Result.Cancel;
        }
    }

    public class GetObject : GetBaseClass
    {
        /// <summary>
        /// Takes scripted objects up to the first answer that is not one (maximumNumber 0: no
        /// upper bound).
        /// </summary>
        public GetResult GetMultiple(int minimumNumber, int maximumNumber)
        {
            while ((maximumNumber == 0 || ObjectCount < maximumNumber) && Take() == GetResult.Object)
            {
            }

            return ObjectCount >= minimumNumber && ObjectCount > 0 ? GetResult.Object : GetResult.Cancel;
        }
    }
}
