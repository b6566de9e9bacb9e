// Stand-in for the EZ GUI library: SimpleSprite, a plain sprite (colour and size, nothing drawn).
public class SimpleSprite : SpriteRoot
{
}
