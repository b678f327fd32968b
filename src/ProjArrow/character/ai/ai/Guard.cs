/*
 * Guard behaviour: once jobFrame is at or below zero, random values 0 and 1 start an attack
 * lasting 0.5 to 2, and 2 starts a short idle.
 */
namespace ProjArrow.character.ai.ai
{
  public class Guard: AIBase
  {
    public Guard()
    {
      // CharAI stops approaching at this distance.
      attackWidth = 200;
    }

    public override void Update(CharAI ai)
    {
      if (ai.jobFrame <= 0)
      {
        int c = Rand.GetRandomInt(0, 3);
        switch (c)
        {
          case 0:
          case 1:
            ai.SetJob(CharAI.JOB_ATTACK, Rand.GetRandomFloat(0.5f, 2));
            break;
          case 2:
            ai.SetJob(CharAI.JOB_IDLE, Rand.GetRandomFloat(0.1f, 0.2f));
            break;
        }
      }
      base.Update(ai);
    }
  }
}
