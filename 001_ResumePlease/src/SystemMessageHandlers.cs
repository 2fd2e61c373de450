/*
 * Adds six handlers to the partial SystemMessage class. Each accepts the message dictionary and
 * has an empty body, so these messages change nothing when handled here.
 */
using System.Collections.Generic;

// 旧宿舍的装饰与饮料事件监听，和OnD_cake1等一样不做事
public partial class SystemMessage
{
    private void OnD_poster1(Dictionary<string, object> message)
    {
    }

    private void OnD_plant1(Dictionary<string, object> message)
    {
    }

    private void OnD_aroma(Dictionary<string, object> message)
    {
    }

    private void OnD_book1(Dictionary<string, object> message)
    {
    }

    private void OnB_tea1(Dictionary<string, object> message)
    {
    }

    private void OnB_coke1(Dictionary<string, object> message)
    {
    }
}
