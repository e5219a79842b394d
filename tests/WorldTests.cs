/*
 * Checks item spawning and movement in a started game. Item rewrites the opioid type's
 * movementType before spawning at (8, 4), so one class reaches every movement branch. Collide
 * builds a Collision2D with one contact normal and sends it straight to the item. The tests cover
 * spawn timing, the spawn cap and pool reuse, gravity, layer and velocity per movement type,
 * bounces, sprite frame direction, despawning by distance, and restoring the player's velocity.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class WorldTests : SceneTest
{
    public WorldTests()
    {
        StartGame();
    }

    Interactable Item(MovementType movement)
    {
        // This changes the shared type object, so later opioid spawns in the same test keep this
        // movement type.
        ObjectPool.inst.types.Single(t => t.classification == InteractableClass.Opiod).movementType = movement;
        return Spawn(InteractableClass.Opiod, new Vector3(8, 4, 0));
    }

    static void Collide(Interactable item, GameObject other, Vector2 normal)
    {
        // Only the other object and a single contact normal are filled in.
        item.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = other, contacts = new[] { new ContactPoint2D { normal = normal } } });
    }

    [Fact]
    public void SpawnsRandomTypesAtTheTopEdgeCappedAndReusedFromThePool()
    {
        ObjectPool pool = ObjectPool.inst;
        // One spawn interval plus a margin yields an item at the camera's top edge, which is
        // camera y plus orthographicSize.
        Seconds(pool.baseSpawnRate + 0.05f);
        Interactable first = Find<Interactable>();
        Assert.Contains(first.type, pool.types);
        Assert.Equal(Camera.main.transform.position.y + Camera.main.orthographicSize, first.transform.position.y, 3);

        // After spawnCap more intervals the count stays at spawnCap and the first item is
        // inactive. One more interval reactivates that same object instead of creating a new one.
        Seconds((pool.baseSpawnRate + 0.02f) * pool.spawnCap);
        Assert.False(first.gameObject.activeSelf);
        Assert.Equal(pool.spawnCap, Object.FindObjectsOfType<Interactable>().Length);
        Seconds(pool.baseSpawnRate + 0.02f);
        Assert.True(first.gameObject.activeSelf);

        // A maxHeight at camera height stops spawning, so the count holds over three intervals.
        pool.maxHeight = Camera.main.transform.position.y;
        int count = Object.FindObjectsOfType<Interactable>().Length;
        Seconds(3 * pool.baseSpawnRate);
        Assert.Equal(count, Object.FindObjectsOfType<Interactable>().Length);
    }

    [Fact]
    public void InitSetsGravityLayerAndARandomSideByMovementType()
    {
        // Each pair is gravityScale and layer: Piñata gives 0 and 10, Hop gives 3 and 9, and
        // Ricochet gives 0 and 9. Each half of a pair comes from its own spawn.
        Assert.Equal((0f, 10), (Item(MovementType.Piñata).GetComponent<Rigidbody2D>().gravityScale, Item(MovementType.Piñata).gameObject.layer));
        Assert.Equal((3f, 9), (Item(MovementType.Hop).GetComponent<Rigidbody2D>().gravityScale, Item(MovementType.Hop).gameObject.layer));
        Assert.Equal((0f, 9), (Item(MovementType.Ricochet).GetComponent<Rigidbody2D>().gravityScale, Item(MovementType.Ricochet).gameObject.layer));
        // Thirty Roll spawns must give an x of exactly −2 or 2, with both sides appearing.
        HashSet<float> sides = new HashSet<float>(Enumerable.Range(0, 30).Select(i => Item(MovementType.Roll).movementVelocity.x));
        Assert.Equal(new HashSet<float> { -2, 2 }, sides);
    }

    [Fact]
    public void FallRicochetAndPinataKeepTheirVelocityPinned()
    {
        foreach (MovementType movement in new[] { MovementType.Fall, MovementType.Ricochet, MovementType.Piñata, MovementType.Roll })
        {
            Interactable item = Item(movement);
            item.GetComponent<Rigidbody2D>().velocity = new Vector2(0, -7);
            Engine.Frame();
            // After the velocity is knocked to (0, −7), one frame restores movementVelocity for
            // Fall, Ricochet and Piñata but not for Roll.
            Assert.Equal(movement != MovementType.Roll, item.GetComponent<Rigidbody2D>().velocity == item.movementVelocity);
        }
    }

    [Fact]
    public void RollerTurnsAtAWallAheadAndLosesItsXSpeedWhileRising()
    {
        Interactable item = Item(MovementType.Roll);
        item.movementVelocity = new Vector2(2, 0);
        item.gameObject.SendMessage("OnCollisionStay2D", null);
        // With nothing ahead the roller keeps x = 2.
        Assert.Equal(2, item.movementVelocity.x);

        GameObject wall = new GameObject("Wall");
        // A wall 0.8 units ahead in the direction of travel flips x to −2 and writes the new
        // velocity to the body.
        wall.transform.position = item.transform.position + new Vector3(0.8f, 0, 0);
        wall.AddComponent<BoxCollider2D>();
        item.gameObject.SendMessage("OnCollisionStay2D", null);
        Assert.Equal(-2, item.movementVelocity.x);
        Assert.Equal(item.movementVelocity, item.GetComponent<Rigidbody2D>().velocity);

        item.GetComponent<Rigidbody2D>().velocity = new Vector2(-2, 3);
        Engine.Frame();
        // Any upward speed, here 3, zeroes x for that frame.
        Assert.Equal(new Vector2(0, 3), item.GetComponent<Rigidbody2D>().velocity);
    }

    [Fact]
    public void HopperRelaunchesOnATriggerAndTurnsOnACollision()
    {
        Interactable item = Item(MovementType.Hop);
        float x = item.movementVelocity.x;
        // The trigger relaunches the hop by copying movementVelocity to the body. A collision with
        // an upward normal flips x.
        item.gameObject.SendMessage("OnTriggerEnter2D", Find<PlatformUnderside>().GetComponent<Collider2D>());
        Assert.Equal(item.movementVelocity, item.GetComponent<Rigidbody2D>().velocity);

        Collide(item, new GameObject("Ground"), Vector2.up);
        Assert.Equal(-x, item.movementVelocity.x);
    }

    [Fact]
    public void RicochetFlipsXOnASideYOnATopAndKeepsOnASlope()
    {
        Interactable item = Item(MovementType.Ricochet);
        Vector2 start = item.movementVelocity;
        GameObject wall = new GameObject("Wall");

        // A sideways normal flips x and a downward one flips y. A slanted normal of (0.6, 0.8)
        // changes neither.
        Collide(item, wall, Vector2.right);
        Assert.Equal(new Vector2(-start.x, start.y), item.movementVelocity);
        Collide(item, wall, Vector2.down);
        Assert.Equal(new Vector2(-start.x, -start.y), item.movementVelocity);
        Collide(item, wall, new Vector2(0.6f, 0.8f));
        Assert.Equal(new Vector2(-start.x, -start.y), item.movementVelocity);
    }

    [Fact]
    public void FramesPlayForwardMovingRightAndBackwardMovingLeft()
    {
        foreach (float x in new[] { 2f, -2f })
        {
            Interactable item = Item(MovementType.Fall);
            item.movementVelocity = new Vector2(x, 0);
            Sprite[] frames = item.type.spriteAnimation.sprite;
            SpriteRenderer renderer = item.GetComponent<SpriteRenderer>();
            List<int> shown = new List<int>();
            for (int i = 0; i < 40; i++)
            {
                Engine.Frame();
                int index = System.Array.IndexOf(frames, renderer.sprite);
                // The starting frame 0 is skipped, then only changes of frame are recorded.
                if (shown.Count == 0 ? index != 0 : shown.Last() != index)
                {
                    shown.Add(index);
                }
            }
            // Moving right runs frames 1, 2, 3, 0 and moving left runs 3, 2, 1, 0, wrapping at the
            // fourth frame.
            Assert.Equal(x > 0 ? new[] { 1, 2, 3, 0 } : new[] { 3, 2, 1, 0 }, shown.Take(4));
        }
    }

    [Fact]
    public void ItemFarFromThePlayerGoesBackToThePool()
    {
        Interactable item = Item(MovementType.Fall);
        Seconds(0.3f);
        Assert.True(item.gameObject.activeSelf);

        // Within 0.3 s of the player being 20 units away, the item goes inactive.
        player.transform.position = item.transform.position + new Vector3(0, -20, 0);
        Seconds(0.3f);
        Assert.False(item.gameObject.activeSelf);
    }

    [Fact]
    public void PlayerVelocityAtACollisionIsPutBackWhenContactEnds()
    {
        Interactable item = Item(MovementType.Ricochet);
        Rigidbody2D body = player.GetComponent<Rigidbody2D>();
        // The player's velocity at the moment of collision is kept. The exit restores it even
        // after it has changed to (−8, 0).
        body.velocity = new Vector2(3, 1);
        Collide(item, player.gameObject, Vector2.left);
        body.velocity = new Vector2(-8, 0);

        item.gameObject.SendMessage("OnCollisionExit2D", new Collision2D { gameObject = player.gameObject });
        Assert.Equal(new Vector2(3, 1), body.velocity);
    }
}
