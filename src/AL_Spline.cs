/*
 * Builds a smooth curve through 2D points, samples it into a dense point list, and passes that
 * list to an AL_Line so positions can be read by a fraction of the sampled curve's length. init
 * fits one cubic per segment over chord length, solving a tridiagonal system for the tangent at
 * each point. botu is a separate path that treats x as the independent variable and scales its
 * second differences by wari. Both rebuild li and call line.init, so getPos and getValue follow
 * whichever of them ran last.
 */
using UnityEngine;
using System.Collections.Generic;


public class AL_Spline : MonoBehaviour{
	private AL_Line line = new AL_Line();
	private List<Vector2> m_setData;
	public List<Vector2> SetData{ get { return m_setData;} }
	//点の数
	private Vector2[] point;
	private int num;
	private int num_target;
	//h => 点の間隔
	private double[] h;
	private double[] diff1;
	private double[] diff2;
	private Vector2[] target;
	
	/// <summary>
	/// The same list object is passed to line.init on every build, so it is cleared first and
	/// line's SetData shows its current contents.
	/// </summary>
	private List<Vector2> li = new List<Vector2>();
	
	double wari = 1.6f;


	public void botu(List<Vector2>p,int Accuracy){ //p.countは点の数、（Accuracy-1）１つのカーブを通過手いる線の数
		m_setData = p;
		li.Clear();
		// num counts one extra point, copied from the last input and nudged by 0.001 in x and y;
		// that padding segment is evaluated but never stored.
		num = p.Count +1;
		num_target = (num) * Accuracy;
		point = new Vector2[num];//点の数

		for (int i = 0; i < p.Count; i++) {
			point[i] = p[i];	
		}
		point[p.Count] = p[p.Count-1];
		point[p.Count].x += 0.001f;
		point[p.Count].y += 0.001f;
		
		
		h = new double[num];
		diff1 = new double[num];
		diff2 = new double[num];
		target = new Vector2[num_target];

		h[0] = 0;
		diff2[0] = 0;
		diff2[num - 1] = 0;

		//０の場合は限りなく０に近い数値を入れてエラーを防ぐ
		for (int i = 1;i < num; i++){
			double dif1 = point[i].x - point[i - 1].x;
			double dif2 = point[i].y - point[i - 1].y;
			h[i] = dif1;//[i]と[i + 1]との差
			diff1[i] = dif2 / h[i];
			
			if(dif1 == 0){
				diff1[i] = 0.0000001f;
			}
			if(dif2 == 0){
				diff1[i] = 0.0000001f;
			}
		}
		for (int i = 1; i < num -1; i++) {
			double diffDif1 = diff1[i + 1] - diff1[i];
			double hDif = point[i + 1].x - point[i - 1].x;
			diff2[i] = diffDif1 / hDif;
		}
		double output;
		double p1;
		double p2;
		double p3;
		double p4;
		double pos;
		
		// Each real segment yields Accuracy samples at evenly spaced x, starting at its left
		// point. For example, 3 input points with Accuracy 4 give 8 samples, and the last input
		// point is not among them.
		for (int i = 1; i < num; i++) {
			for (int j = 0; j < Accuracy; j++) {
				//何番目のデータまでを通過するのか
				double cx = ((point[i].x- point[i - 1].x) / (Accuracy) * j) + point[i - 1].x;
				if(point[i].x - point[i - 1].x == 0){
					cx = point[i - 1].x;
				}

				double x = point[i].x - cx;
				// p1 and p2 are cubic terms weighted by diff2 at each end of the segment, and p3
				// and p4 are linear terms pulled toward each end's y. wari divides each of these
				// terms.
				double hr = wari * h[i];
				p1 = diff2[i - 1] / hr * x * x * x;
				
				x = cx - point[i - 1].x ;
				hr = (wari * h[i]);
				p2 = diff2[i] / hr * x * x * x;
				
				double hY = point[i - 1].y / h[i];
				double mSan =  h[i] * diff2[i - 1] / wari;
				
				p3 = (hY - mSan) * (point[i].x - cx);
				x = cx - point[i - 1].x;
				pos = point[i].y / h[i] - h[i] * diff2[i] / wari;
				
				p4 = pos * x;
				
				output = p1 + p2 + p3 + p4;
				if(h[i] == 0){
					output = point[i - 1].y;
				}
				
				int n = ((i - 1) * (Accuracy) + j);
				//最後のデータに入った場合は回収しない
				if(i != num - 1){
					target[n].x = (float)cx;
					target[n].y = (float)output;
					
					li.Add(target[n]);
				}
			}
		}
		line.init(li);
	}
	
	/// <summary>
	/// Needs at least two points, since p[1] and h[count-2] are read. h[i] is the straight distance
	/// from p[i] to p[i+1] and serves as segment i's parameter range.
	/// </summary>
	public void init(List<Vector2> p,int interpolate){
		//計算カウント
		int count = p.Count;
		int i = 0;
		li.Clear();
		
		//===============  点の数  =================
		//３次曲線の係数 三重対角行列係数法
		float[] h = new float[count];
		Vector3[] v1 = new Vector3[count];
		Vector3[] v2 = new Vector3[count];
		
		for (i = 0; i < count -1; i++) {
			Vector2 p1 = p[i];
			Vector2 p2 = p[i + 1];
			
			h[i] = Mathf.Sqrt((p1.x - p2.x) * (p1.x - p2.x) + (p1.y - p2.y) * (p1.y - p2.y));
		}//hの中には座標間の距離値が入る
		
		// Each v1 row holds a tridiagonal row: x is the entry below the diagonal, y the diagonal
		// and z the entry above. v2 holds the right-hand side for the x and y coordinates. The
		// first and last rows set the end conditions.
		v1[0].x = 0;
		v1[0].y = 1;
		v1[0].z = 0.5f;
		v2[0].x = (3 / (2 * h[0])) * (p[1].x - p[0].x);
		v2[0].y = (3 / (2 * h[0])) * (p[1].y - p[0].y);
		v1[count - 1].x = 1;
		v1[count - 1].y = 2;
		v1[count - 1].z = 0;
		v2[count - 1].x = 3 / h[count - 2] * (p[count - 1].x - p[count - 2].x);
		v2[count - 1].y = 3 / h[count - 2] * (p[count - 1].y - p[count - 2].y);
		
		//間すう中間点の計算
		for (i = 1; i < count - 1; i++) {
			float hi = h[i - 1];
			float hi1 = h[i];
			
			v1[i].x = hi1;
			v1[i].y = 2 * (hi1 + hi);
			v1[i].z = hi;
			v2[i].x = (3 * (hi * hi * (p[i + 1].x - p[i].x)) + 3 * hi1 * hi1 * (p[i].x - p[i - 1].x)) / (hi1 * hi);
			v2[i].y = (3 * (hi * hi * (p[i + 1].y - p[i].y)) + 3 * hi1 * hi1 * (p[i].y - p[i - 1].y)) / (hi1 * hi);
		}
		//三重対角行列を解いて解を求める
		for (i = 1; i < count; i++) {
			// This is forward elimination; Vector3 indices 0 and 1 are x and y. Row i is scaled so
			// its below-diagonal entry matches the previous row's unit diagonal, then the previous
			// row is subtracted. The row is then divided through, leaving 1 on the diagonal.
			float a = v1[i - 1][1] / v1[i][0];
			
			v1[i].x = 0;
			v1[i].y = v1[i].y * a - v1[i - 1].z;
			v1[i].z = v1[i].z * a;
			v2[i].x = v2[i].x * a - v2[i - 1].x;
			v2[i].y = v2[i].y * a - v2[i - 1].y;
			v1[i].z /= v1[i].y;
			v2[i].x /= v1[i].y;
			v2[i].y /= v1[i].y;
			v1[i].y = 1;
		}
		
		Vector3[] m = new Vector3[count];
		m[count - 1].x = v2[count - 1].x;
		m[count - 1].y = v2[count - 1].y;
		
		//一次曲線の成分
		for (i = count-1; i > 0; i--) {
			// Back substitution from the last row gives m, the tangent at each point in x and y.
			m[i - 1].x = v2[i - 1].x - v1[i - 1][2] * m[i].x;
			m[i - 1].y = v2[i - 1].y - v1[i - 1][2] * m[i].y;
		}
		//===============  足す方（データの総数から足すので多分足りなくなることは無い）    =================
		Vector2[] value = new Vector2[count * interpolate];
		int c = 0;
		//全エリア通過処理
		for (i = 0; i < count - 1; i++) {
			//エリア幅
			float dv = h[i];
			float mx1 = m[i].x;
			//エリアのカウントの最初の位置を出す
			float mx0 = p[i].x;
			//エリアのカウントを計算するためにエリアの中間地点の方を向く、
			float muMx1 = m[i + 1].x;
			// a and d (and b and e for y) are the quadratic and cubic coefficients of the cubic
			// that starts at p[i] with tangent m[i] and reaches p[i+1] with tangent m[i+1] at di =
			// dv.
			float a = (p[i + 1].x - p[i].x) * 3 / (dv * dv) - (muMx1 + 2 * m[i].x) / dv;
			//エリアの最後の場所
			float d = (p[i + 1].x - p[i].x) * (-2/ (dv * dv * dv)) + (muMx1 + m[i].x) * (1 / (dv * dv));
			
			float my1 = m[i].y;
			float my0 = p[i].y;
			float muMy1 = m[i+1].y;
			float b = (p[i + 1].y - p[i].y) * 3 / (dv * dv) - (muMy1 + 2 * m[i].y) / dv;
			float e = (p[i + 1].y - p[i].y) * (-2/ (dv * dv * dv)) + (muMy1 + m[i].y) * (1 / (dv * dv));
			float di = 0;
			//通り道一つ一つ求める
			for (int j = 0; j < interpolate; j++) {
				value[c].x = ((d * di + a) * di + mx1) * di + mx0;
				value[c].y = ((e * di + b) * di + my1) * di + my0;
				c++;
				di += dv / (interpolate);
			}
		}
		// Samples in each segment run from di = 0 to just short of dv, so the last input point is
		// appended here. For example, count 3 with interpolate 5 fills 11 of the 15 slots.
		value[c].x = p[count - 1].x;
		value[c].y = p[count - 1].y;
		
		for (i = 0; i < c+1; i++) {
			li.Add(value[i]);
		}
		
		line.init(li);
	}
	public float geoLength(Vector2 v1, Vector2 v2){
		float temp = (float)System.Math.Sqrt(System.Math.Pow(v2.x - v1.x, 2) + System.Math.Pow(v2.y - v1.y, 2));
		return temp;
	}
	//Vector2の2種類座標が必要な場合
	public void init(List<Vector2>p){ init(p,5);}
	public void init(Vector2 start, Vector2 end ){
		List<Vector2> v = new List<Vector2>();
		v.Add(start);
		v.Add(end);
		init(v,5);
	}
	//startとendの値しか必要ない場合
	public void init(float startValue, float endValue){
		init(new Vector2(startValue, 0), new Vector2(endValue, 0));
	}
	
	/// <summary>
	/// v is a fraction of the sampled curve's length: 0 gives the first sample, and 1 or above
	/// gives the last.
	/// </summary>
	public Vector2 getPos(float v){
		return line.getPos(v);
	}
	
	public float getValue(float v){
		
		Vector2 val = line.getPos(v);
		
		return  val.x;
	}
}
