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
            if (ai.jobFrame<=0)
            {
                // Cases 0 and 1 both pick job 0, giving it twice the weight of jobs 3 and 2. Job 2
                // lasts only 0.1 to 0.2 seconds.
                int i = Rand.GetRandomInt(0, 4);
                switch (i)
                {
                    case 0:
                    case 1:
                        ai.SetJob(0, Rand.GetRandomFloat(0.5f, 2));
                        break;
                    case 2:
                        ai.SetJob(3, Rand.GetRandomFloat(0.5f, 2));
                        break;
                    case 3:
                        ai.SetJob(2, Rand.GetRandomFloat(0.1f, 0.2f));
                        break;
                }
            }
                

            // Runs after SetJob, so a newly set job's timer already ticks this frame.
            base.Update(ai);
        }
    }

    
}
