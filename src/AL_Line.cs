/*
 * Turns a list of 2D points into a polyline that can be sampled by a fraction of its total length.
 * init precomputes each segment's length, the running length up to each point, and each point's
 * share of the total. getPos finds the segment that holds a fraction and interpolates linearly
 * inside it. The other init overloads build a point list and call the list version, and getValue
 * returns only the x of getPos. init must run before getPos.
 */
using UnityEngine;
using System.Collections.Generic;

public class AL_Line {
	private List<Vector2> m_setData;
	public List<Vector2> SetData{ get { return m_setData;} }
	//点の数
	private Vector2[] point;
	private int num;
	/// <summary>
	/// len[i] is the distance from point i-1 to point i, lenpos[i] is the distance along the line
	/// up to point i, and percent[i] is that distance over the total, running from 0 at the first
	/// point to 1 at the last.
	/// </summary>
	private float[] len;
	private float[] lenpos;
	private float[] percent;
	
	private float length;
	
	public void init(List<Vector2>p){
		m_setData = p;
		point = new Vector2[p.Count];
		
		for (int i = 0; i < p.Count; i++) {
			point[i] = p[i];	
		}
		
		num = p.Count;
		len = new float[num];
		lenpos = new float[num];
		percent = new float[num];
		
		//########################################
		//まずは点と点の距離を計算
		//########################################
		len[0] = 0;
		for (int i = 1; i < num; i++) {
			len[i] = geoLength(point[i], point[i-1]);
		};

		//########################################
		//入力後、％を計算（まずはすべての点の長さの指定）
		//########################################

		lenpos[0] = 0;
		length = 0;
		// length starts from zero here, so it is the sum of all segment lengths.
		for (int i = 1; i < num; i++) {
			length += len[i];
			lenpos[i] = lenpos[i-1] + len[i];
		}
		//長さから座位を％に変換
		percent[0] = 0;
		for (int i = 1; i < num; i++) {
			// For (0,0),(3,4),(3,10) this gives len 0,5,6, lenpos 0,5,11 and percent 0, about
			// 0.4545, 1.
			percent[i] = lenpos[i] / length;
			if(percent[i] >= 1){
				percent[i] = 1;
			}
		}
	}
	
	public void clean(){
		point = null;
		num = 0;
		len = null;
		lenpos = null;
		percent = null;
	}
	
	//引数％で取った値（どこなのか）を返す
	public Vector2 getPos(float v){
		//どこにいるのかを確認する（インデックスを取るため開始地点の方に計算する）
		int line = num;
		// The first point whose fraction exceeds v ends the segment, so line is that segment's
		// start index. If no fraction exceeds v (v at or above 1), line stays num and the last
		// point is returned.
		for (int i = 0; i < num; i++) {
			if(percent[i] > v){
				line = i -1;
				break;
			}
		}
		//通過地点より超えすぎた場合は最終値を返す
		if(line == num){
			return point[line-1];
		}
		//######################################
		//開始地点から終了地点まで移動する％を求める
		//######################################
		//開始地点から終了地点までの範囲
		float perlen = percent[line + 1] - percent[line];
		//開始地点から探している距離までの範囲
		float perPos = v - percent[line];
		//全体のパーセントで開始地点から探している距離までの範囲が占めるパーセントを計算する
		float perlenDivperPos = perPos / perlen;
		//開始地点から終了地点まで移動する距離を計算する
		Vector2 v3 = point[line + 1] - point[line];
		v3 = v3 * perlenDivperPos;
		//開始地点に移動する距離を足して探している距離を計算する
		Vector2 v4 = point[line] + v3;
		
		return v4;
	}
	
	//2ベクトルの差の絶対値を求める
	public float geoLength(Vector2 v1, Vector2 v2){
		float temp = (float)System.Math.Sqrt(System.Math.Pow(v2.x - v1.x, 2) + System.Math.Pow(v2.y - v1.y, 2));
		return temp;
	}
	
	//#################################
	// 拡張用
	//#################################
	//Vector2の2種類座標が必要な場合
	public void init(Vector2 startPos, Vector2 endPos ){
		List<Vector2> v = new List<Vector2>();
		v.Add(startPos);
		v.Add(endPos);

		init(v);
	}
	//startとendの値しか必要ない場合
	public void init(float start, float end){
		List<Vector2> v = new List<Vector2>();
		v.Add(new Vector2(start, 0));
		v.Add(new Vector2(end, 0));

		init(v);
	}
	//x方向のみに変移する場合
	public void init(List<float> dataArray){
		List<Vector2> v = new List<Vector2>();
		foreach (float item in dataArray) {
			v.Add(new Vector2(item,0));
		}
		init(v);
	}
	public float getValue(float v){
		
		Vector2 val = getPos(v);
		
		return  val.x;
	}
}
