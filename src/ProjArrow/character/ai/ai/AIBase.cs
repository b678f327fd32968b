/*
 * Counts the character's job timer down by the frame time; subclasses choose new jobs before
 * calling this.
 */
using Microsoft.Xna.Framework;
using SheetEdit;

namespace ProjArrow.character.ai.ai
{
    public class AIBase
    {
        public float attackWidth;
        public float strongWidth;
        
        public virtual void Update(CharAI ai)
        {
            ai.jobFrame -= Game1.frameTime;
        }
    }
}
