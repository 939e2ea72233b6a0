/*
 * Checks that two StatUtil events, one bare and one carrying a field, reach the analytics recorder
 * in the order sent with their ids and fields intact. The snapshot is filtered to Event records so
 * other recorded kinds cannot shift the order.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>J23: StatUtil's events reach the analytics SDK with their ids and fields.</summary>
    public class AnalyticsTests
    {
        [Fact]
        public void J23_EventsAreRecordedWithTheirIdsAndFields()
        {
            if (Isolated.Run(this)) return;
            Common.StatUtil.onEvent("60001");
            Common.StatUtil.onEvent("170001", new Dictionary<string, string> { { "productID", "remove_ads" } });
            var events = Umeng.Analytics.Snapshot().Where(r => r.Kind == "Event").ToList();
            Assert.Equal(new[] { "60001", "170001" }, events.Select(r => r.Id));
            Assert.Empty(events[0].Fields);
            Assert.Equal("remove_ads", events[1].Fields["productID"]);
        }
    }
}
