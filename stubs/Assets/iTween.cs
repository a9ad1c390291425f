// Stand-in for the iTween tweening plugin, not its code: MoveFrom and MoveTo by "x" and "y" over
// "time" (scaled time), then the "oncomplete" message to the object.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	Vector3 from, to;
	float time, elapsed;
	string oncomplete;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	/// <summary>From the given coordinates back to where the object stands.</summary>
	public static void MoveFrom(GameObject target, Hashtable args)
	{
		Vector3 stands = target.transform.position;
		Move(target, args, At(stands, args), stands);
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Vector3 stands = target.transform.position;
		Move(target, args, stands, At(stands, args));
	}

	static Vector3 At(Vector3 position, Hashtable args)
	{
		if (args.ContainsKey("x")) position.x = Convert.ToSingle(args["x"]);
		if (args.ContainsKey("y")) position.y = Convert.ToSingle(args["y"]);
		return position;
	}

	static void Move(GameObject target, Hashtable args, Vector3 from, Vector3 to)
	{
		iTween tween = target.GetComponent<iTween>() ?? target.AddComponent<iTween>();
		tween.from = from;
		tween.to = to;
		tween.time = Convert.ToSingle(args["time"]);
		tween.elapsed = 0f;
		tween.oncomplete = args["oncomplete"] as string;
		target.transform.position = from;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		float part = Math.Min(1f, elapsed / time);
		transform.position = from + (to - from) * part;
		if (part < 1f) return;
		Destroy(this);
		if (oncomplete != null) gameObject.SendMessage(oncomplete);
	}
}
