/*
 * Static hub of events for sheet and camera editing, facade creation and deletion, drawing changes
 * and property window actions. Each raising method invokes its event synchronously on the caller's
 * thread and does nothing when no handler is attached.
 */
using Peldatro;
using System;

namespace Peldatro.Abstract
{
    public static class Events
    {
        /// <summary>
        /// Because these events are static, they keep their subscribers reachable for the life of
        /// the process unless the subscribers unsubscribe.
        /// </summary>
        public static event Action<IShapeInput> OnEditSheet;
        public static event Action<IShapeInput> OnEditCamera;

        //属性窗口点击事件
        public static event Action<string, object[]> OnShapePropertyWindowEventTrigered;
        public static event Action<IShapeOutput> OnFacadeNew;
        public static event Action<IShapeOutput> OnFacadeDelete;

        public static void NewFacade(IShapeOutput shapeOutput)
        {
            OnFacadeNew?.Invoke(shapeOutput);
        }
        public static void DeleteFacade(IShapeOutput shapeOutput)
        {
            OnFacadeDelete?.Invoke(shapeOutput);
        }

        public static void EditSheet(IShapeInput input)
        {
            OnEditSheet?.Invoke(input);
        }
        public static void EditCamera(IShapeInput input)
        {
            OnEditCamera?.Invoke(input);
        }
        public static event Action OnDrawingChange;
        public static void DrawingChange()
        {
            OnDrawingChange?.Invoke();
        }

        /// <summary>
        /// An exception from any handler propagates to the caller, and the handlers after it do not
        /// run.
        /// </summary>
        public static void TriggerShapePropertyWindowEvent(string eventName, params object[] parameters)
        {
            OnShapePropertyWindowEventTrigered?.Invoke(eventName, parameters);
        }
    }
}
