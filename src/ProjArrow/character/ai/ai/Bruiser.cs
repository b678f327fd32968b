/*
 * When the character's job timer has run out, the bruiser AI rolls a new job and a random duration
 * for it. It then lets the base class count the timer down.
 */
namespace ProjArrow.character.ai.ai
{
    public class Bruiser:AIBase
    {
        public Bruiser()
        {
            attackWidth = 300;
            strongWidth = 250;
        }
        
        public override void Update(CharAI ai)
        {
            // jobFrame can fall below zero because the base step subtracts every frame, so the
            // test is at or below zero rather than equal to zero.
            if (ai.jobFrame<=0)
            {
                // Cases 0 and 1 both pick JOB_ATTACK, giving it twice the weight of JOB_STRONG and
                // JOB_IDLE. JOB_IDLE lasts only 0.1 to 0.2 seconds.
                int i = Rand.GetRandomInt(0, 4);
                switch (i)
                {
                    case 0:
                    case 1:
                        // Attack and strong jobs each last 0.5 to 2 seconds.
                        ai.SetJob(CharAI.JOB_ATTACK, Rand.GetRandomFloat(0.5f, 2));
                        break;
                    case 2:
                        ai.SetJob(CharAI.JOB_STRONG, Rand.GetRandomFloat(0.5f, 2));
                        break;
                    case 3:
                        ai.SetJob(CharAI.JOB_IDLE, Rand.GetRandomFloat(0.1f, 0.2f));
                        break;
                }
            }
                

            base.Update(ai);
        }
    }

    
}
