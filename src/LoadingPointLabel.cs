/*
 * Animates a label as one to three dots, adding a dot every 0.5 seconds and wrapping from three
 * back to one.
 */
using UnityEngine;
using System.Text;

public class LoadingPointLabel : MonoBehaviour
{
	private const float m_Time = 0.5f;
	
	[SerializeField] private UILabel m_LabelPoint;
	private float m_CurTime = 0.0f;
	private int m_CurPoint = 1;
	
	private void Update()
	{
		// m_CurPoint starts at 1 and is raised before use, so the first value shown is two dots,
		// followed by 3, 1, 2 and so on.
		if(Time.time > m_CurTime)
		{
			m_CurTime = Time.time + m_Time;
			m_CurPoint++;
			
			if(m_CurPoint > 3)
			{
				m_CurPoint = 1;
			}
			
			SetLabelPoint(m_CurPoint);
		}
	}
	
	private void SetLabelPoint(int point)
	{
		StringBuilder sbd = new StringBuilder();
		
		for(int i=0;i<point;i++)
		{
			sbd.Append('.');
		}
		
		m_LabelPoint.text = sbd.ToString();
	}
}
