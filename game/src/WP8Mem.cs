/*
 * Reads the device's total, current, limit and peak memory figures into label strings in Update.
 * OnGUI draws them as a vertical box of labels.
 */
using UnityEngine;
using WindowsPhone8.Phone;

// Show WP8 memory stats in the upper left,
// read from the API at most every five seconds
public class WP8Mem : MonoBehaviour
{
	private string totalMemoryUsage = "0.00";
	private string currentMemoryUsage = "0.00";
	private string memoryUsageLimit = "0.00";
	private string peakMemoryUsage = "0.00";
    /// <summary>
    /// Starting at -10 makes the first Update refresh at once, since -10 + 5 is below any
    /// Time.time.
    /// </summary>
    private float lastUpdateTime = -10;
	
	void Update()
	{
        if (this.lastUpdateTime + 5 > Time.time)
            return;

        this.totalMemoryUsage = "Total: " + Device.TotalMemoryUsage.ToString( "0.00" );
        this.currentMemoryUsage = "Current: " + Device.CurrentMemoryUsage.ToString( "0.00" );
        this.memoryUsageLimit = "Limit: " + Device.MemoryUsageLimit.ToString( "0.00" ); 
        this.peakMemoryUsage = "Peak: " + Device.PeakMemoryUsage.ToString( "0.00" );
        this.lastUpdateTime = Time.time;        
	}

    void OnGUI()
    {        
        // Drawing only in the Layout and Repaint passes keeps both passes building the same
        // controls and skips input events.
        if (Event.current.type == EventType.Repaint ||
            Event.current.type == EventType.Layout)
        {
            GUILayout.BeginVertical("box");

            GUILayout.Label(this.totalMemoryUsage);
            GUILayout.Label(this.currentMemoryUsage);
            GUILayout.Label(this.memoryUsageLimit);
            GUILayout.Label(this.peakMemoryUsage);
                                
            GUILayout.EndVertical();
        }
    }
}
