/*
 * AI behaviour that, whenever the current job's timer has run out, picks a random job and duration
 * and then defers to AIBase.Update for the rest.
 */
namespace ProjArrow.character.ai.ai
{
    public class Monk : AIBase
    {
        public Monk()
        {
            // Ranges handed to AIBase, where strongWidth is twice attackWidth.
            attackWidth = 200;
            strongWidth = 400;
        }

        public override void Update(CharAI ai)
        {
            // A new job is picked only after jobFrame drops to 0 or below. Cases 0 to 3 each map
            // to one job, and any other value sets none.
            if (ai.jobFrame <= 0.0f)
            {
                int random = Rand.GetRandomInt(0, 4);
                switch(random)
                {
                    case 0: ai.SetJob(CharAI.JOB_STRONG, Rand.GetRandomFloat(0.5f, 2.0f)); break;
                    case 1: ai.SetJob(CharAI.JOB_ATTACK, Rand.GetRandomFloat(0.5f, 2.0f)); break;
                    case 2: ai.SetJob(CharAI.JOB_DEFEND, Rand.GetRandomFloat(0.5f, 2.0f)); break;
                    // JOB_IDLE gets a short 0.1 to 0.2 span, while the others get 0.5 to 2.0.
                    case 3: ai.SetJob(CharAI.JOB_IDLE, Rand.GetRandomFloat(0.1f, 0.2f)); break;
                }
            }
            base.Update(ai);
        }
    }
}
