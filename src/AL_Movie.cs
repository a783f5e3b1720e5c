/*
 * Builds and drives a movie display out of plain GameObjects. Create makes a root object carrying
 * AL_MovieMove, a child with a MobileMovieTexture component, and a plane whose renderer and
 * collider take their meshes from two generated quads; all of them share one material loaded from
 * Resources. Create has to run before any other instance method, because those methods use the
 * fields it fills without checking the texture or renderer for null. Play, Stop, Scale and Pos
 * then work on the plane's transform and the texture component, and destroy tears the hierarchy
 * down.
 */
using UnityEngine;

public class AL_Movie {

	float scale_al;                             //スケーリング率

	GameObject		plane_main = null;			//動画を置くArea
	GameObject		mobile_movie_texture = null;
	MobileMovieTexture		m_MobileMovieTexture = null;
	Material			movie_material = null;
	MeshRenderer		meshr;

	GameObject		obj_main = null;			//そのFunctionの親
	MeshCollider	meshc;
	MeshFilter		meshf;
	GameObject		oPlane;
	GameObject		cPlane;

	/// <summary>
	/// Holds the per-frame watcher that calls the stop delegate; the delegate accessors return null
	/// or do nothing until Create has set it.
	/// </summary>
	AL_MovieMove	moviemove;					//動画が再生されているかkHECK用のコンポーネントを返す

	float _local_x = 1f;
	float _local_y = 1f;




	void Start () {
	
	}

	void Update () {
	
	}

	//再生終了時のデリゲートを返すプロパティ
	public AL_MovieStopDelegate _delegate
	{
		get
		{
			if(moviemove != null){
				return moviemove.getDelegate();
			}
			return null;
		}
		set
		{
			if(moviemove != null){
				moviemove.setDelegate(value);
			}
		}
	}

	//再生終了時のデリゲートを格納する
	public void setDelegate(AL_MovieStopDelegate d){

		if(moviemove != null){
			moviemove.setDelegate(d);
		}
	}

	//再生終了時のデリゲートを返す
	public AL_MovieStopDelegate getDelegate(){
		
		if(moviemove != null){
			return moviemove.getDelegate();
		}
		
		return null;
	}


	//MovieMaterialを取得する
	public Material getMovieMaterial(){
		return m_MobileMovieTexture.getMovieMaterial();
	}


	public GameObject Create(){
		

		movie_material = (Material)Resources.Load("Movie/Movie");
		
		// Base size factor for the plane; Play and Scale multiply the requested sizes by this
		// value.
		scale_al = 0.5745f;

		obj_main = new GameObject();
		obj_main.name = "movie_obj";
		moviemove = obj_main.AddComponent<AL_MovieMove>();
		moviemove.setMovie(this);

		//Plane
		mobile_movie_texture = new GameObject();
		mobile_movie_texture.name = "MobileMovieTexture";
		mobile_movie_texture.AddComponent( "MobileMovieTexture" );
		mobile_movie_texture.transform.parent = obj_main.transform;
		m_MobileMovieTexture = (MobileMovieTexture)mobile_movie_texture.GetComponent("MobileMovieTexture");
		
		
		
		obj_main.transform.Translate(0, 0, 1000);	// 置く場所
		obj_main.transform.Rotate	(0, 0,   0);	// 置く場所
		obj_main.transform.localScale = new Vector3(1,1,1);
		//Plane
		plane_main = new GameObject();
		plane_main.name = "plane";
		plane_main.AddComponent( typeof( MeshRenderer ) );
		plane_main.AddComponent( typeof( MeshCollider ) );
		plane_main.AddComponent( typeof( MeshFilter ) );
		plane_main.transform.parent = obj_main.transform;
		plane_main.transform.Rotate(270, 90, 270);						//変な方向に向いてしまったマテリアルを正面に置く為の方向指示
		plane_main.transform.localScale = new Vector3((scale_al), 0.000001f, (scale_al));						//16:9の比率に変更


		cPlane = Create( 1.0f, 1.0f );
		meshc = (MeshCollider)plane_main.GetComponent( typeof( MeshCollider ) );	//== 3Dにあたり判定を与えるスクリプト
		// The generated quads only supply mesh data. Their meshes are shared with plane_main's
		// collider and filter, and the quads themselves are moved far below the scene.
		meshc.sharedMesh = cPlane.GetComponent< MeshFilter >().mesh;
		cPlane.transform.parent = obj_main.transform;
		cPlane.transform.Translate( 0, -1000000, 0);					//よくわからないので、とりあえずplaneを丸ごとずらしている

		oPlane = Create( 1.0f, 1.0f );
		meshf = (MeshFilter)plane_main.GetComponent( typeof( MeshFilter ) );		//== 3D描画してるスクリプト
		meshf.sharedMesh = oPlane.GetComponent< MeshFilter >().mesh;
		oPlane.transform.parent = obj_main.transform;
		oPlane.transform.Translate( 0, -1000000, 0);					//上に同じ

		meshr = (MeshRenderer)plane_main.GetComponent( typeof( MeshRenderer ) );
		meshr.material = movie_material;
		meshr.enabled = false;
		
		m_MobileMovieTexture.m_movieMaterial = movie_material;
		
		return obj_main;
	}
	public void destroy()
	{
		if(moviemove != null)
		{
			// AL_MovieMove sits on obj_main, so this call schedules the root and all its children
			// for destruction at the end of the frame. The later Destroy calls target objects
			// inside that same hierarchy.
			GameObject.Destroy(moviemove.gameObject);
			moviemove = null;
		}

		// The texture component is stopped and its reference cleared only while it is playing;
		// otherwise it goes away with the root.
		if(m_MobileMovieTexture.isPlaying)
		{
			meshr.enabled = false;
			m_MobileMovieTexture.Stop();
			GameObject.Destroy(m_MobileMovieTexture.gameObject);
			m_MobileMovieTexture = null;
		}

		if(meshc != null)
		{
			// meshc and meshf both live on plane_main, so both Destroy calls target the same
			// object.
			meshc.sharedMesh = null;
			GameObject.Destroy(meshc.gameObject);
			meshc = null;
		}
		if(meshf != null)
		{
			meshf.sharedMesh = null;
			GameObject.Destroy(meshf.gameObject);
			meshf = null;
		}
		if(oPlane != null)
		{
			oPlane.transform.parent = null;
			GameObject.Destroy(oPlane.gameObject);
			oPlane = null;
		}
	
		if(cPlane != null)
		{
			cPlane.transform.parent = null;
			GameObject.Destroy(cPlane.gameObject);
			cPlane = null;
		}

		if(mobile_movie_texture != null)
		{
			mobile_movie_texture.transform.parent = null;
			GameObject.Destroy(mobile_movie_texture.gameObject);
			mobile_movie_texture = null;
		}

		if(obj_main != null)
		{
			GameObject.Destroy(obj_main.gameObject);
			obj_main = null;
		}
		if(movie_material != null)
		{
			movie_material = null;
		}
	}
	public void setMovieFile(string name)
	{
		m_MobileMovieTexture.m_path = name;
	}
	public void Open()
	{
	}
	public void Play()
	{
		if( plane_main != null ){
			// Restores the size last set by Scale, undoing the shrink done by Stop. With the
			// default values of 1, X and Z both become 0.5745.
			plane_main.transform.localScale = new Vector3(_local_y * scale_al, 1f, _local_x * scale_al);
		}
		meshr.enabled = true;
		m_MobileMovieTexture.Play();
	}

	public void Stop()
	{
		if( plane_main != null ){
			// Shrinks the plane to almost nothing instead of disabling the renderer, so the state
			// set by Draw is left as it was.
			plane_main.transform.localScale = new Vector3(0.00001f, 1f, 0.00001f);
		}
		
		if(m_MobileMovieTexture.isPlaying)
		{
			m_MobileMovieTexture.Stop();
		}
	}

	public void Draw(bool ans)
	{
		meshr.enabled = ans;
	}

	public bool isPlaying(){
		if(m_MobileMovieTexture.isPlaying){
			return true;
		}
		return false;
	}

	public void Loop(bool ans)
	{
		m_MobileMovieTexture.m_loop = ans;
	}

	public void setParent(GameObject obj){
		obj_main.transform.parent = obj.transform;
		obj_main.transform.Translate(0, 0, 0);					// 置く場所
		obj_main.transform.Rotate	(0, 0, 0);					// 置く場所
		// The scale of 360 on X and Z multiplies into the plane's own scale, sizing the plane in
		// the new parent's units.
		obj_main.transform.localScale = new Vector3(360, 1, 360);
	}

	public void Pos(float x, float y, float z){
		
		if( plane_main != null )
		{
			plane_main.transform.localPosition = new Vector3(x,y,z);
		}
	}

	public void Scale(float x, float y)
	{
		if( plane_main != null )
		{
			_local_x = x;
			_local_y = y;
			// The axes are swapped: x drives local Z and y drives local X. For example, Scale(2,
			// 1) gives 0.5745 on X and 1.149 on Z.
			plane_main.transform.localScale = new Vector3(_local_y * scale_al, 1f, _local_x * scale_al);
		}
	}

	/**
	 * @brief 地面オブジェクト生成
	 */
	public static GameObject Create( float width, float height )
	{
		// Builds a one-by-one quad lying in the XZ plane, centred on the origin, with UVs running
		// from 0 to 1.
		GameObject goTmp = new GameObject();
		
		goTmp.name = "Plane";
		goTmp.transform.position = Vector3.zero;	//あくまで表示のみなのでポジション情報を入れない
		
		MeshFilter mf = (MeshFilter)goTmp.AddComponent( typeof(MeshFilter) );

		goTmp.AddComponent( typeof( MeshRenderer ) );
		
		string meshName = goTmp.name + "m";

		Mesh mesh = new Mesh();
		
		mesh = new Mesh();
		mesh.name = goTmp.name;
		
		int hCount2 = (int)(2);
		int vCount2 = (int)(2);
		int numTriangles = 1 * 1 * 6;
		int numVertices = hCount2 * vCount2;

		Vector3[] vertices = new Vector3[ numVertices ];
		Vector2[] uvs = new Vector2[ numVertices ];
		int[] triangles = new int[ numTriangles ];
		int index = 0;
		for( float y = 0; y < vCount2; y++ )
		{
			for( float x = 0; x < hCount2; x++ )
			{
				// Vertices are laid out row by row: index 0 at (-0.5, 0, -0.5), 1 at (0.5, 0,
				// -0.5), 2 at (-0.5, 0, 0.5) and 3 at (0.5, 0, 0.5).
				vertices[ index ] = new Vector3(x - 0.5f, 0, y - 0.5f);
				uvs[ index ] = new Vector2( x, y );
				index++;
			}
		}
		index = 0;
		for ( int y = 0; y < 1; y++ )
		{
			for( int x = 0; x < 1; x++ )
			{
				// With one cell this yields the triangles 0, 2, 1 and 2, 3, 1, which share the
				// edge from vertex 2 to vertex 1.
				triangles[ index ]   = (y    ) * hCount2 + x;
				triangles[ index+1 ] = (y + 1) * hCount2 + x;
				triangles[ index+2 ] = (y    ) * hCount2 + x + 1;
				
				triangles[ index+3 ] = (y + 1) * hCount2 + x;
				triangles[ index+4 ] = (y + 1) * hCount2 + x + 1;
				triangles[ index+5 ] = (y    ) * hCount2 + x + 1;
				index += 6;
			}
		}
		mesh.vertices = vertices;
		mesh.uv = uvs;
		mesh.triangles = triangles;
		mesh.RecalculateNormals();

		mf.sharedMesh = mesh;

		mesh.RecalculateBounds();

		return goTmp;
	}
}
