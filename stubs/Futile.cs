// Stand-in for Futile, the game's 2D sprite layer: sprites keep what is set on them and the
// container they are in. Nothing is drawn.
using UnityEngine;

public class FAtlas { }

public class TriangleMesh { }

public class FSprite
{
    public string element;
    public float x, y, rotation, scaleX = 1f, scaleY = 1f, anchorX = 0.5f, anchorY = 0.5f;
    public FContainer container;

    public FSprite(string elementName, bool quadType) { element = elementName; }

    public void SetPosition(Vector2 pos) { x = pos.x; y = pos.y; }
}

public class FContainer
{
    public string name;
    readonly System.Collections.Generic.List<FSprite> children = new System.Collections.Generic.List<FSprite>();

    public FContainer(string name) { this.name = name; }

    // Moves the sprite out of the container it was in.
    public void AddChild(FSprite node)
    {
        node.container?.children.Remove(node);
        children.Add(node);
        node.container = this;
    }
}
