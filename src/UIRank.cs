using System;
using UnityEngine;

/// <summary>
/// The rank screen: the player's own rank line and the top rankers (children TopRank0_Label to
/// TopRank9_Label). Also holds the Unix time helpers the lobby uses for item and stamina times.
/// </summary>
public class UIRank : MonoBehaviour {

	static readonly DateTime _epoch = new DateTime(1970, 1, 1, 0, 0, 0, 0);

	GameObject _label_MyRank;
	GameObject _label_MyPoint;
	GameObject _label_MyRecord;
	GameObject _label_ResetTime;
	GameObject[] _label_TopRank = new GameObject[10];

	public static DateTime ConvertFromUnixTimestamp(long timestamp)
	{
		return _epoch.AddSeconds(timestamp);
	}

	public static long ConvertToUnixTimestamp(DateTime date)
	{
		return (long)(date - _epoch).TotalSeconds;
	}

	void SettingObject()
	{
		Transform[] panes = this.GetComponentsInChildren<Transform>();
		foreach (Transform pane in panes)
		{
			string name = pane.gameObject.name;
			if (name == "MyRank_Label")
			{
				_label_MyRank = pane.gameObject;
			}
			else if (name == "MyPoint_Label")
			{
				_label_MyPoint = pane.gameObject;
			}
			else if (name == "MyRecord_Label")
			{
				_label_MyRecord = pane.gameObject;
			}
			else if (name == "ResetTime_Label")
			{
				_label_ResetTime = pane.gameObject;
			}
			else
			{
				for (int i = 0; i < _label_TopRank.Length; i++)
				{
					if (name == "TopRank" + i + "_Label")
					{
						_label_TopRank[i] = pane.gameObject;
					}
				}
			}
		}
	}

	/// <summary>
	/// draw is the draw count; resettimer is the Unix time when the ranking is reset.
	/// </summary>
	public void WriteMyRank(int rank, int point, int win, int lose, int draw, long resettimer)
	{
		if (_label_MyRank == null)
			SettingObject();

		_label_MyRank.GetComponent<UILabel>().text = rank.ToString();
		_label_MyPoint.GetComponent<UILabel>().text = point.ToString();
		_label_MyRecord.GetComponent<UILabel>().text = string.Format("{0} / {1} / {2}", win, lose, draw);
		_label_ResetTime.GetComponent<UILabel>().text = ConvertFromUnixTimestamp(resettimer).ToLocalTime().ToString("yyyy-MM-dd HH:mm");
	}

	public void WriteTopRankLabel(string nickname, int score, int index)
	{
		if (_label_MyRank == null)
			SettingObject();

		_label_TopRank[index].GetComponent<UILabel>().text = string.Format("{0}. {1}  {2}", index + 1, nickname, score);
	}
}
