using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Cycles texList on the UITexture, showing each texture for totalTime / count seconds. For
/// example, 2 s with 4 textures gives 0.5 s each.
/// </summary>
public class Sequence_Animated : MonoBehaviour
{
	public List<Texture> texList;	//이미지 리스트.
	public bool isLoop;				//반복 유무.
	public float totalTime;
	int count;						//해당 시퀀스 넘버.
	float times;				//경과시간 체크

	/// <summary>
	/// Start needs a non-empty texList and a UITexture component, or the first ChangeSequence
	/// throws.
	/// </summary>
	void Start()
	{
		//시작함과 동시에 시퀀스 작동.
		ChangeSequence();
	}

	void Update()
	{
		//시퀀스 리스트 널체크
		if(texList == null)
			return;

		//시간이 변경될 시 새로운 시퀀스를 입힌다.
		if (times > 0)
		{
			times -= Time.deltaTime;
			if (times <= 0)
			{
				count++;
				if (!isLoop)
				{
					if (texList.Count <= count)
					{
						// A non-looping sequence stays on its last texture, and times stays at or
						// below zero from then on.
						return;
					}
				}
				else
				{
					if (texList.Count <= count)
					{
						count = 0;
					}
				}

				ChangeSequence();
			}
		}
	}

	void ChangeSequence()
	{
		GetComponent<UITexture>().mainTexture = texList[count];
		times = totalTime / texList.Count;

		Debug.Log(times);
	}
}
