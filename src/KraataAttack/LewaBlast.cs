/*
 * Player projectile that steers relative to the player each frame instead of keeping its base
 * movement.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace KraataAttack
{
    public class LewaBlast : PlayerBlastGameObject
    {
        public LewaBlast(Game game, GameState state)
            : base(game, state)
        {
        }
        public override void Update(float timeElapsed)
        {
            Vector2 lastPosition = Position;
            base.Update(timeElapsed);
            // Base Update still runs, but its change to Position is undone; the new step aims X at
            // the player while mirroring the Y component.
            Position = lastPosition;

            Vector2 dir = Vector2.Normalize(levelState.player.Position - Position) * Speed;
            dir.Y *= -1;
            Position += (dir * timeElapsed);
        }
    }
}
