/*
 * Drives a computer-controlled character by writing into its CharKeys flags instead of reading
 * real input. Each Update first lets the catalog entry for aiIdx keep or change the job through
 * SetJob, then clears the keys and sets run, jump, attack or block flags from the current job and
 * the position of the target character. FindTarg picks that target at random among living
 * characters on another team.
 */
using Microsoft.Xna.Framework;
using ProjArrow.character.ai.ai;
using ProjArrow.monsters;


namespace ProjArrow.character.ai
{
  public class CharAI
  {
    public const int JOB_ATTACK = 0;
    public const int JOB_DEFEND = 1;
    public const int JOB_IDLE = 2;
    public const int JOB_STRONG = 3;

    private Character c;

    private int aiIdx;
    public int job;
    /// <summary>
    /// Job time as passed to SetJob; catalog entries such as Guard read it to decide when to pick a
    /// new job.
    /// </summary>
    public float jobFrame;
    public int targ;

    public CharAI(Character c)
    {
      this.c = c;
    }

    public void Init(int aiIdx)
    {
      this.aiIdx = aiIdx;
    }

    internal void Update()
    {
      // A negative aiIdx means no behaviour, and the keys are then left untouched.
      if (aiIdx < 0) return;
      AICatalog.catalog[aiIdx].Update(this);
      // Clear comes after the catalog update and before any flag is set, so only this frame's
      // decision reaches the character.
      c.keys.Clear();
      switch (job)
      {
        case JOB_ATTACK:
        case JOB_STRONG:
          if (targ > -1)
          {
            Character targChar = CharMgr.GetCharacter(targ);
            float width = AICatalog.catalog[aiIdx].attackWidth;
            if (job == JOB_STRONG) width = AICatalog.catalog[aiIdx].strongWidth;
            if (targChar != null)
            {
              // The character runs toward the target only while it is farther than width away:
              // with width 200, a character at X 500 and a target at 200 runs left, while one at
              // 350 stops and attacks.
              if (c.loc.X > targChar.loc.X + width)
              {
                if (c.face == 1 || c.loc.X > targChar.loc.X + width) c.keys.keyLeftRun = true;
              }
              if (c.loc.X < targChar.loc.X - width)
              {
                if (c.face == 0 || c.loc.X < targChar.loc.X - width) c.keys.keyRightRun = true;
              }
              // Jumps when within 200 horizontally and its Y is more than 100 greater than the
              // target's.
              if (c.loc.X > targChar.loc.X - 200
                  && c.loc.X < targChar.loc.X + 200
                  && c.loc.Y > targChar.loc.Y + 100)
              {
                c.keys.keyJump = true;
              }
              
              if (c.monsterIdx == MonsterCatalog.GUARD_4 &&
                Rand.CoinToss(0.1f)) c.keys.keyJump = true;

              // Attacks only on frames when it is not running, that is, once it is within width.
              if (!(c.keys.keyLeftRun || c.keys.keyRightRun))
              {
                if (job == JOB_STRONG) c.keys.keyStrong = true;
                else c.keys.keyAttack = true;
                if (Rand.CoinToss(0.5f)) c.keys.keyUp = true;
              }
            }
          }
          break;
        case JOB_DEFEND:
          if (targ > -1)
          {
            const int blockDist = 400;
            Character targChar = CharMgr.GetCharacter(targ);
            if (targChar != null)
            {
              // Blocks by default; each branch below either keeps the block or trades it for
              // running.
              c.keys.keyBlock = true;

              // With the target to the left: face 1 runs left and drops the block; within 400
              // during a shield animation it steps right, away from the target; beyond 500 it
              // drops the block and closes in; between 400 and 500 it only blocks.
              if (c.loc.X > targChar.loc.X)
              {
                if (c.face == 1)
                {
                  c.keys.keyLeftRun = true;
                  c.keys.keyBlock = false;
                } else

                if (c.loc.X < targChar.loc.X + blockDist)
                {
                  switch (c.anim.animName)
                  {
                    case "shield":
                    case "shieldadv":
                    case "shieldret":
                      c.keys.keyRightRun = true;
                      break;
                  }
                } else

                if (c.loc.X > targChar.loc.X + blockDist + 100)
                {
                  c.keys.keyBlock = false;
                  c.keys.keyLeftRun = true;
                }

              }
              // Mirror of the branch above for a target on the right.
              if (c.loc.X < targChar.loc.X)
              {
                if (c.face == 0)
                {
                  c.keys.keyRightRun = true;
                  c.keys.keyBlock = false;
                } else

                if (c.loc.X > targChar.loc.X - blockDist)
                {
                  switch (c.anim.animName)
                  {
                    case "shield":
                    case "shieldadv":
                    case "shieldret":
                      c.keys.keyLeftRun = true;
                      break;
                  }
                } else

                if (c.loc.X < targChar.loc.X - blockDist - 100)
                {
                  c.keys.keyBlock = false;
                  c.keys.keyRightRun = true;
                }
              }
            }
          }
          break;
      }
    }

    internal void SetJob(int job, float time)
    {
      this.job = job;
      jobFrame = time;
      switch (job)
      {
        case JOB_ATTACK:
        case JOB_STRONG:
          targ = FindTarg();
          // With no valid target, the job falls back to JOB_IDLE with jobFrame 1 instead of
          // keeping a job with nothing to act on.
          if (targ == -1)
          {
            this.job = JOB_IDLE;
            jobFrame = 1;
          }
          break;
        case JOB_DEFEND:
          targ = FindTarg();
          if (targ == -1)
          {
            this.job = JOB_IDLE;
            jobFrame = 1;
          }
          break;
      }
    }

    /// <summary>
    /// Picks in a single pass: the k-th candidate replaces the current choice on a CoinToss of 1/k,
    /// so if CoinToss(p) succeeds with chance p, each of n candidates ends up chosen with chance
    /// 1/n. Returns -1 when no candidate qualifies.
    /// </summary>
    internal int FindTarg()
    {
      int ret = -1;
      int totalTargets = 0;
      for (int a = 0; a < CharMgr.character.Length; a++)
      {
        if (CharMgr.character[a].exists && CharMgr.character[a].hp > 0 && CharMgr.character[a].team != this.c.team)
        {
          totalTargets += 1;
          if (ret == -1) ret = a;
          else
          {
            if (Rand.CoinToss(1f / totalTargets)) ret = a;
          }
        }
      }
      return ret;
    }
  }
}
