/// <summary>
/// Label callbacks, each passing the AL_LabelObject concerned: on start, on all, and on texture
/// rebuild.
/// </summary>
public interface AL_LabelObjectDelegate{
	void alLabelObject_OnStart(AL_LabelObject label);
	void alLabelObject_OnAll(AL_LabelObject label);
	void allabelObject_OnTextureRebuild(AL_LabelObject label);
}
