/*
 * Turns frame deltas into a count of fixed-rate ticks, 12 per second by default, and carries
 * leftover time to the next call.
 */
using UnityEngine;


public class PAFPSTickManager
{
	private float m_fps;
	private float m_rate;
	private float m_delta;

	public PAFPSTickManager() {
		m_delta = 0.0f;
		SetFPS(12.0f);
	}
	
	public void SetFPS( float fps ) { m_fps = fps; m_rate = 1.0f/m_fps; }
	
	/// <summary>
	/// At 12 fps the step is about 0.083 s, so a delta of 0.2 returns 2 and keeps about 0.033.
	/// </summary>
	public int Update( float delta )
	{
		int count = 0;
		m_delta += delta;
		while (m_delta >= m_rate)
		{
			m_delta -= m_rate;
			++count;
		}
		
		return count;
	}
}
