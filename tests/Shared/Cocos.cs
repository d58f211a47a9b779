using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using cocos2d;
using Microsoft.Xna.Framework;

// Drives a game's cocos2d component the way its frames and fingers would.
static class Cocos
{
    public const float Frame = 1 / 30f;

    public static CCApplication App(Game game) => game.Components.OfType<CCApplication>().Single();

    /// <summary>Runs the game's cocos2d component for the given seconds of game time.</summary>
    public static void Tick(Game game, float seconds)
    {
        for (float t = 0; t < seconds; t += Frame)
        {
            App(game).Update(new GameTime(TimeSpan.Zero, TimeSpan.FromSeconds(Frame)));
        }
    }

    /// <summary>A touch at a point in GL coordinates, as the dispatcher receives it from the screen.</summary>
    public static CCTouch Touch(float x, float y)
    {
        return new CCTouch(x, CCDirector.sharedDirector().getWinSize().height - y);
    }

    public static void Began(CCTouch t) => CCTouchDispatcher.sharedDispatcher().touches(new List<CCTouch> { t }, CCTouchDispatcher.Phase.Began);

    public static void Moved(CCTouch t, float x, float y)
    {
        t.SetLocation(x, CCDirector.sharedDirector().getWinSize().height - y);
        CCTouchDispatcher.sharedDispatcher().touches(new List<CCTouch> { t }, CCTouchDispatcher.Phase.Moved);
    }

    public static void Ended(CCTouch t) => CCTouchDispatcher.sharedDispatcher().touches(new List<CCTouch> { t }, CCTouchDispatcher.Phase.Ended);

    public static void Tap(float x, float y)
    {
        CCTouch t = Touch(x, y);
        Began(t);
        Ended(t);
    }

    /// <summary>Taps a point of the node that no earlier item of its menu covers, as a finger would pick.</summary>
    public static void Tap(CCNode node)
    {
        CCPoint o = node.worldOrigin();
        float w = node.contentSize.width * node.scale, h = node.contentSize.height * node.scale;
        CCRect box = node.boundingBox();
        List<CCRect> earlier = node.parent.children.TakeWhile(c => c != node).OfType<CCMenuItem>()
            .Where(c => c.visible && c.Enabled).Select(c => c.boundingBox()).ToList();
        float[] fractions = { 0.5f, 0.1f, 0.3f, 0.7f, 0.9f };
        foreach (float fy in fractions)
        {
            foreach (float fx in fractions)
            {
                CCPoint local = new CCPoint(box.origin.x + fx * w, box.origin.y + fy * h);
                if (!earlier.Any(r => CCRect.CCRectContainsPoint(r, local)))
                {
                    Tap(o.x + fx * w, o.y + fy * h);
                    return;
                }
            }
        }
        throw new InvalidOperationException("no free point on the node");
    }

    public static string Texture(CCNode sprite) => ((CCSprite)sprite).Texture.Name;

    public static string Text(CCNode label) => ((CCLabelTTF)label).getString();

    public static IEnumerable<CCNode> Tree(CCNode node) => new[] { node }.Concat(node.children.SelectMany(Tree));

    /// <summary>The menu item whose label or normal image matches the text.</summary>
    public static CCMenuItem Item(CCNode root, string text) => Tree(root).OfType<CCMenuItem>().First(
        i => i.children.Any(c => c is CCLabelTTF l ? l.getString() == text : c is CCSprite s && s.Texture.Name.EndsWith(text)));

    public static T Field<T>(object owner, string name) =>
        (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static).GetValue(owner);
}
