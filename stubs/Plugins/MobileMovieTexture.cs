// Stand-in for the movie texture plugin (MobileMovieTexture): nothing is played. Play prints
// `[movie] PATH`; the movie counts as finished at once (isPlaying stays false).
using UnityEngine;

public class MobileMovieTexture : MonoBehaviour
{
	public string m_path;
	public bool m_loop;
	public Material m_movieMaterial;

	public bool isPlaying { get { return false; } }

	public Material getMovieMaterial() { return m_movieMaterial; }

	public void Play()
	{
		Host.Print("[movie] " + m_path);
	}

	public void Stop() { }
}
