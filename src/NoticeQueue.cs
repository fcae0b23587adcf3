using System.Collections.Generic;

/// <summary>
/// Notices from the server (a card drawn by someone), shown one by one on the home screen.
/// </summary>
public class NoticeQueue
{
	Queue<NoticeItem> _que = new Queue<NoticeItem>();

	public void Push(NoticeItem item)
	{
		_que.Enqueue(item);
	}

	public NoticeItem Pop()
	{
		return _que.Dequeue();
	}

	public int NoticeQueCount()
	{
		return _que.Count;
	}
}
