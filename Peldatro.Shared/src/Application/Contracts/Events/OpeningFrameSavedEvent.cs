/*
 * Event with a string payload, built on EventEntity<string>.
 */
using Peldatro.Shared.Events;

namespace Peldatro.Shared.Application.Contracts.Events
{
    /// <summary>
    /// 保存门窗的事件， 发给CADIntegrationServer收到这个事件，用于给门窗留下一个可匹配实体的标记
    /// </summary>
    public class OpeningFrameSavedEvent: EventEntity<string>
    {
        public OpeningFrameSavedEvent()
        {

        }

        /// <summary>
        /// Forwards id, payload and source unchanged to the EventEntity constructor.
        /// </summary>
        public OpeningFrameSavedEvent(long id, string eventData, string eventSource):base(id, eventData, eventSource)
        {

        }

    }
}
