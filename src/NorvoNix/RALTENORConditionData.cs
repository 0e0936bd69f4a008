using UnityEngine;
using System.Collections.Generic; // For List

/*
 * 조건이 담길 데이터
 */ 

namespace NorvoNix
{
	/// <summary>
	/// 조건 데이터. m_CONDITION_PROB is documented as a probability from 0 to 1.
	/// </summary>
	public class cConditionData
	{
		// 조건 종류
		public eCondition m_CONDITION;
		// 조건이 드랍될 확률	0 ~ 1 사이
		public float m_CONDITION_PROB;
		// 조건 값
		public float m_CONDITION_VALUE;
		// 조건 타이머
		public float m_TIMER;
	}

	/// <summary>
	/// Pairs shared condition data with a per-instance m_fTime.
	/// </summary>
	public class cConditionInstance
	{
		// 조건 데이터
		// 조건 종류 m_ConditionData.m_CONDITION
		// 조건이 드랍될 확률 m_ConditionData.m_CONDITION_PROB
		// 조건 값 m_ConditionData.m_CONDITION_VALUE
		// 조건 타이머 m_ConditionData.m_TIMER
		public cConditionData m_ConditionData;
		public float m_fTime;
	}
}
