// Stand-in for the Live2D plugin (the Live2D renderer for Unity and its native Live2DUnity_Plugin):
// nothing is drawn. A model has a fixed 1024x1024 canvas and no geometry of its own, so every
// drawable covers the whole canvas. A motion knows only its length, read from the .mtn text
// ($fps and the longest parameter row), so a played motion ends when the real one would.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Live2DUnity_Plugin
{
	public static void live2dUnity_Dump(byte[] str) { }
}

namespace live2d
{
	public class Live2DModelUnity
	{
		const float CANVAS_SIZE = 1024f;

		public static Live2DModelUnity loadModel(byte[] buf)
		{
			if (buf == null) throw new ArgumentNullException("buf");
			return new Live2DModelUnity();
		}

		public void setTexture(int no, Texture2D texture) { }
		public float getCanvasWidth() { return CANVAS_SIZE; }
		public float getCanvasHeight() { return CANVAS_SIZE; }
		public int getDrawDataIndex(string id) { return 0; }

		/// <summary>Corners of the drawable as x,y pairs in canvas coordinates.</summary>
		public float[] getTransformedPoints(int drawIndex)
		{
			return new float[] { 0, 0, CANVAS_SIZE, 0, CANVAS_SIZE, CANVAS_SIZE, 0, CANVAS_SIZE };
		}
	}

	public class Live2DMotion
	{
		int durationMSec;

		public static Live2DMotion loadMotion(byte[] buf)
		{
			float fps = 30;
			int frames = 0;
			foreach (string raw in Encoding.UTF8.GetString(buf).Split('\n')) {
				string line = raw.Trim();
				if (line.StartsWith("$fps=")) float.TryParse(line.Substring(5), out fps);
				else if (line.Length > 0 && line[0] != '#' && line[0] != '$' && line.Contains("="))
					frames = Math.Max(frames, line.Split(',').Length);
			}
			return new Live2DMotion { durationMSec = fps > 0 ? (int)(frames * 1000 / fps) : 0 };
		}

		public int getDurationMSec() { return durationMSec; }
	}

	/// <summary>Plays one motion at a time; a new one replaces the running one.</summary>
	public class MotionQueueManager
	{
		int nextId, runningId = -1;
		float leftMSec;

		public int startMotion(Live2DMotion motion)
		{
			runningId = nextId++;
			leftMSec = motion.getDurationMSec();
			return runningId;
		}

		public bool isFinished() { return runningId == -1; }
		public bool isFinished(int motionId) { return motionId != runningId; }
		public void stopAllMotions() { runningId = -1; }

		/// <summary>Called once a frame: the running motion advances by the frame time.</summary>
		public bool updateParam(Live2DModelUnity model)
		{
			if (runningId == -1) return false;
			leftMSec -= Time.deltaTime * 1000f;
			if (leftMSec <= 0) runningId = -1;
			return true;
		}
	}
}
