/*
 * Bobs the object above its starting local position along a half sine, peaking 16 units up, in a
 * one-second loop.
 */
using UnityEngine;

//Retryボタンポップ用ロジック
public class RetryPop : MonoBehaviour
{
	Vector3 startPos_;
	float dt_;
	const float hight = 16.0f;
	const float loopTime = 1.0f;
	private void Start() {
		startPos_ = GetComponent<RectTransform>().localPosition;
		dt_ = 0.0f;
	}

	// Update is called once per frame
	void Update()
	{
		dt_ += Time.deltaTime;
		if ( dt_ >= loopTime ) {
			dt_ -= 1.0f;
		}
		float t = dt_/loopTime;
		// For example, at 0.5 s t is 0.5 and sin(π/2) = 1, so y is start + 16; at 0 and 1 s it is
		// back at start.
		float y = startPos_.y + Mathf.Sin( t * Mathf.PI ) * hight;
		transform.localPosition = new Vector3( startPos_.x, y, startPos_.z );
	}
}
