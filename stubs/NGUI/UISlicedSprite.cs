// Stands in for NGUI's UISlicedSprite: a sprite drawn as nine slices.
public class UISlicedSprite : UISprite
{
	public override Type type { get { return Type.Sliced; } }
}
