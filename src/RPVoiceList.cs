/*
 * Collects the sound paths used by the game, as one string array per character or event. Each path
 * is a folder prefix joined to a file name. Five static prefixes name the BGM, ENV, VOICE, SFX and
 * block-break SFX folders, and the root properties hand them out so other code can build paths for
 * clips it only knows by name. Each array is created by an instance field initializer when the
 * component is constructed. Each list property returns its array so a caller can pass the whole
 * list to the sound manager's AddRnd.
 */
using UnityEngine;


public class RPVoiceList : GSingletonMono<RPVoiceList>
{
    /// <summary>
    /// The prefixes are plain static fields, not readonly or const. The arrays copy the prefix
    /// values in when the component is built, so reassigning a prefix later changes what the root
    /// properties return but not the paths already stored in the arrays.
    /// </summary>
    static string f_BGM =		 "Sounds/BGM/";
    static string f_ENV =		 "Sounds/ENV/";
    static string f_VOICE =	 "Sounds/VOICE/";
    static string f_SFX =		 "Sounds/SFX/";
    /// <summary>
    /// f_SFXBlock spells out its full path instead of being built from f_SFX, so moving the SFX
    /// folder means editing both strings. For example, block3's second entry resolves to
    /// "Sounds/SFX/InGame/BlockBreak/Block-3-2".
    /// </summary>
    static string f_SFXBlock=	 "Sounds/SFX/InGame/BlockBreak/";

    // -------------------------- 

    public bool isFairySpoke = false;


    /// <summary>
    /// Every prefix ends in a slash, so callers append a subfolder and file name directly.
    /// RPVoicePlay builds "Sounds/VOICE/" + "Knight/" + a clip name this way.
    /// </summary>
    public string rootBGM { get { return f_BGM; } }
    public string rootENV { get { return f_ENV; } }
    public string rootVOICE { get { return f_VOICE; } }
    public string rootSFX { get { return f_SFX; } }
    public string rootSFXBlock { get { return f_SFXBlock; } }

    //--------------------------

    // 나이트

    private string[] m_landLevelStartVoice = new string[]
    {
        f_VOICE + "Knight/VOICE knight-0",
        f_VOICE + "Knight/VOICE knight-1",
        f_VOICE + "Knight/VOICE knight-2",
        f_VOICE + "Knight/VOICE knight-3",
    };

    /// <summary>
    /// Every list property returns the stored array itself, not a copy, so a caller that writes
    /// into it changes the entries that every later caller gets from this instance.
    /// </summary>
    public string[] landLevelStartVoice
    {
        get
        {
            return m_landLevelStartVoice;
        }
    }

    /// <summary>
    /// The sea-level start clips are numbered 4 to 7, after the land-level list's 0 to 3, so the
    /// two lists never share a file.
    /// </summary>
    private string[] m_seaLevelStartVoice = new string[]
    {
        f_VOICE + "Knight/VOICE knight-4",
        f_VOICE + "Knight/VOICE knight-5",
        f_VOICE + "Knight/VOICE knight-6",
        f_VOICE + "Knight/VOICE knight-7",
    };

    public string[] seaLevelStartVoice
    {
        get
        {
            return m_seaLevelStartVoice;
        }
    }

    /// <summary>
    /// These paths have no space before the parenthesis, unlike the reach and surprise lists. Paths
    /// must match the file names exactly, spaces included.
    /// </summary>
    private string[] m_disappointment = new string[]
    {
        f_VOICE + "Knight/VOICE knight(disappointment)-0",
        f_VOICE + "Knight/VOICE knight(disappointment)-1",
        f_VOICE + "Knight/VOICE knight(disappointment)-2",
        f_VOICE + "Knight/VOICE knight(disappointment)-3",
    };

    public string[] disappointment
    {
        get
        {
            return m_disappointment;
        }
    }

    /// <summary>
    /// reach mixes two reach clips with one "(get)" clip, so a caller drawing from this list can
    /// get either kind; its three entries are indexes 0 to 2.
    /// </summary>
    private string[] m_reach = new string[]
    {
        f_VOICE + "Knight/VOICE knight (reach)-1",
        f_VOICE + "Knight/VOICE knight (reach)-2",
        f_VOICE + "Knight/VOICE knight (get)-4"
    };

    public string[] reach
    {
        get
        {
            return m_reach;
        }
    }

    /// <summary>
    /// The sure clips are numbered 1, 6 and 10. Gaps in the numbering do no harm because each entry
    /// is a full path, not one built from an index.
    /// </summary>
    private string[] m_sure = new string[]
    {
        f_VOICE + "Knight/VOICE knight(sure)-1",
        f_VOICE + "Knight/VOICE knight(sure)-6",
        f_VOICE + "Knight/VOICE knight(sure)-10"
    };

    public string[] sure
    {
        get
        {
            return m_sure;
        }
    }

    /// <summary>
    /// clear begins with the same two paths as sure and then adds two LevelClear clips, giving four
    /// entries. Each array holds its own strings, so editing a path in sure does not update clear.
    /// </summary>
    private string[] m_clear = new string[]
    {
        f_VOICE + "Knight/VOICE knight(sure)-1",
        f_VOICE + "Knight/VOICE knight(sure)-6",
        f_VOICE + "Knight/VOICE knight(LevelClear)-4",
        f_VOICE + "Knight/VOICE knight(LevelClear)-5"
    };

    /// <summary>
    /// RPVoicePlay.KnightLevelClear hands this whole four-entry list to AddRnd.
    /// </summary>
    public string[] clear
    {
        get
        {
            return m_clear;
        }
    }

    private string[] m_knightAttack = new string[]
    {
        f_VOICE + "Knight/VOICE knight(attack)-1",
        f_VOICE + "Knight/VOICE knight(attack)-3",
        f_VOICE + "Knight/VOICE knight(attack)-8"
    };

    public string[] knightAttack
    {
        get
        {
            return m_knightAttack;
        }
    }

    /// <summary>
    /// The surprise paths keep a space before the parenthesis, as the reach paths do; removing it
    /// would name a different file.
    /// </summary>
    private string[] m_knightSurprise = new string[]
    {
        f_VOICE + "Knight/VOICE knight (surprise)-1",
        f_VOICE + "Knight/VOICE knight (surprise)-3"
    };

    public string[] knightSurprise
    {
        get
        {
            return m_knightSurprise;
        }
    }
    //-------------------------------

    private string[] m_wizardAttack = new string[]
    {
        f_VOICE + "Wizard/VOICE Wizard (Finishing)",
        f_VOICE + "Wizard/VOICE Wizard (Attack)-5",
        f_VOICE + "Wizard/VOICE Wizard (Attack)-6"
    };

    /// <summary>
    /// The first wizard entry has no number suffix, unlike the two Attack clips after it.
    /// </summary>
    public string[] wizardAttack
    {
        get
        {
            return m_wizardAttack;
        }
    }

    //--------------------------

    private string[] m_fairyUpgrade = new string[]
    {
        f_VOICE + "Fairy/VOICE fairy(upgrade)-0",
        f_VOICE + "Fairy/VOICE fairy(upgrade)-1",
        f_VOICE + "Fairy/VOICE fairy(upgrade)-2",
        f_VOICE + "Fairy/VOICE fairy(upgrade)-3",
    };

    public string[] fairyUpgrade
    {
        get
        {
            return m_fairyUpgrade;
        }
    }

    private string[] m_fairyFind = new string[]
    {
        f_VOICE + "Fairy/VOICE fairy(find)-0",
        f_VOICE + "Fairy/VOICE fairy(find)-1",
        f_VOICE + "Fairy/VOICE fairy(find)-2"
    };

    public string[] fairyFind
    {
        get
        {
            return m_fairyFind;
        }
    }

    //-----------------------------

    private string[] m_doorkeeper = new string[]
    {
        f_VOICE + "DoorKeeper/VOICE Keeper (what)-1",
        f_VOICE + "DoorKeeper/VOICE Keeper (what)-2",
        f_VOICE + "DoorKeeper/VOICE Keeper (what)-6"
    };

    /// <summary>
    /// doorKeeperWhat is backed by m_doorkeeper. Its last path, "(what)-6", is also the last entry
    /// of doorNeedCoin, so both lists can produce the same clip.
    /// </summary>
    public string[] doorKeeperWhat
    {
        get
        {
            return m_doorkeeper;
        }
    }

    private string[] m_needCoin = new string[]
    {
        f_VOICE + "DoorKeeper/VOICE Keeper (what)-4",
        f_VOICE + "DoorKeeper/VOICE Keeper (what)-6"
    };

    public string[] doorNeedCoin
    {
        get
        {
            return m_needCoin;
        }
    }

    private string[] m_pass = new string[]
    {
         f_VOICE + "DoorKeeper/VOICE Keeper (ok)-1",
         f_VOICE + "DoorKeeper/VOICE Keeper (ok)-2",
         f_VOICE + "DoorKeeper/VOICE Keeper (ok)-3"
    };
    /// <summary>
    /// doorOK is backed by m_pass; the names differ, so search for both when tracing uses.
    /// </summary>
    public string[] doorOK
    {
        get
        {
            return m_pass;
        }
    }

    private string[] m_fellowGone = new string[]
    {
        f_VOICE + "Fellow/VOICE Fellow (Disappear)-7",
        f_VOICE + "Fellow/VOICE Fellow (Disappear)-8",
        f_VOICE + "Fellow/VOICE Fellow (Disappear)-9"
    };
    public string[] fellowGone
    {
        get
        {
            return m_fellowGone;
        }
    }

    //---------------
    private string[] m_fellowAttack = new string[]
    {
        f_VOICE + "Fellow/VOICE Fellow (Attack)-1",
        f_VOICE + "Fellow/VOICE Fellow (Attack)-2"
    };

    /// <summary>
    /// SummonsAttacking.PlayAttackSound passes this two-entry list to AddRnd.
    /// </summary>
    public string[] fellowAttackVoice
    {
        get
        {
            return m_fellowAttack;
        }
    }

    private string[] m_fellowShow = new string[]
    {
        f_VOICE + "Fellow/VOICE Fellow (Appear)-4",
        f_VOICE + "Fellow/VOICE Fellow (Appear)-12",
        f_VOICE + "Fellow/VOICE Fellow (Appear)-13"
    };

    /// <summary>
    /// SummonsEffect.SummonsStart passes these three clips to AddRnd when it raises the summon-show
    /// flag.
    /// </summary>
    public string[] fellowShow
    {
        get
        {
            return m_fellowShow;
        }
    }

    //==================
    private string[] m_monsterDie = new string[]
    {
        f_VOICE + "Monster/VOICE Monster(Defeat)-1" ,
        f_VOICE + "Monster/VOICE Monster(Defeat)-2" ,
        f_VOICE + "Monster/VOICE Monster(Defeat)-3" ,
        f_VOICE + "Monster/VOICE Monster(Defeat)-7"
    };

    public string[] monsterDie
    {
        get
        {
            return m_monsterDie;
        }
    }

    /// <summary>
    /// With five entries, monsterAttack is the longest voice list in the class.
    /// </summary>
    private string[] m_monsterAttack = new string[]
    {
        f_VOICE + "Monster/VOICE Monster(Attack)-2" ,
        f_VOICE + "Monster/VOICE Monster(Attack)-4" ,
        f_VOICE + "Monster/VOICE Monster(Attack)-6" ,
        f_VOICE + "Monster/VOICE Monster(Attack)-9" ,
        f_VOICE + "Monster/VOICE Monster(Attack)-12"
    };

    public string[] monsterAttack
    {
        get
        {
            return m_monsterAttack;
        }
    }

    //--------------------------

    private string[] m_mBoss1Attack = new string[]
    {
        f_VOICE + "MBoss-1/VOICE mBoss-1 (attack)-1",
        f_VOICE + "MBoss-1/VOICE mBoss-1 (attack)-2",
        f_VOICE + "MBoss-1/VOICE mBoss-1 (attack)-3",
        f_VOICE + "MBoss-1/VOICE mBoss-1 (attack)-6"
    };

    /// <summary>
    /// The mid-boss properties spell their names with a triple s (mBosss1Attack and so on), while
    /// the backing fields use mBoss; callers must use the property spelling.
    /// </summary>
    public string[] mBosss1Attack
    {
        get
        {
            return m_mBoss1Attack;
        }
    }

    private string[] m_mBoss1Defeat = new string[]
    {
        f_VOICE + "MBoss-1/VOICE mBoss-1 (defeat)-3",
        f_VOICE + "MBoss-1/VOICE mBoss-1 (defeat)-4"
    };

    public string[] mBosss1Defeat
    {
        get
        {
            return m_mBoss1Defeat;
        }
    }

    private string[] m_mBoss1Jump = new string[]
    {
        f_VOICE + "MBoss-1/VOICE mBoss-1 (jump)-1",
        f_VOICE + "MBoss-1/VOICE mBoss-1 (jump)-3",
        f_VOICE + "MBoss-1/VOICE mBoss-1 (jump)-9"
    };

    public string[] mBosss1Jump
    {
        get
        {
            return m_mBoss1Jump;
        }
    }

    private string[] m_mBoss1Land = new string[]
    {
        f_VOICE + "MBoss-1/VOICE mBoss-1 (landing)-1",
        f_VOICE + "MBoss-1/VOICE mBoss-1 (landing)-4"
    };

    public string[] mBosss1Land
    {
        get
        {
            return m_mBoss1Land;
        }
    }

    private string[] m_mBoss1Stressed = new string[]
    {
        f_VOICE + "MBoss-1/VOICE mBoss-1 (stress)-1",
        f_VOICE + "MBoss-1/VOICE mBoss-1 (stress)-2"
    };

    /// <summary>
    /// mBosss1stressed and mBosss2stressed use a lowercase s, unlike the other mid-boss property
    /// names.
    /// </summary>
    public string[] mBosss1stressed
    {
        get
        {
            return m_mBoss1Stressed;
        }
    }

    //-------------------------------

    private string[] m_mBoss2Attack = new string[]
    {
        f_VOICE + "MBoss-2/VOICE mBoss-2 (attack)-1",
        f_VOICE + "MBoss-2/VOICE mBoss-2 (attack)-3",
        f_VOICE + "MBoss-2/VOICE mBoss-2 (attack)-4",
        f_VOICE + "MBoss-2/VOICE mBoss-2 (attack)-7"
    };

    public string[] mBosss2Attack
    {
        get
        {
            return m_mBoss2Attack;
        }
    }

    /// <summary>
    /// Boss 2 uses its own file numbers, defeat 1, 2 and 5 against boss 1's 3 and 4, so the two
    /// bosses never share a defeat clip.
    /// </summary>
    private string[] m_mBoss2Defeat = new string[]
    {
        f_VOICE + "MBoss-2/VOICE mBoss-2 (defeat)-1",
        f_VOICE + "MBoss-2/VOICE mBoss-2 (defeat)-2",
        f_VOICE + "MBoss-2/VOICE mBoss-2 (defeat)-5"
    };

    public string[] mBosss2Defeat
    {
        get
        {
            return m_mBoss2Defeat;
        }
    }
    private string[] m_mBoss2Jump = new string[]
    {
        f_VOICE + "MBoss-2/VOICE mBoss-2 (jump)-2",
        f_VOICE + "MBoss-2/VOICE mBoss-2 (jump)-5",
        f_VOICE + "MBoss-2/VOICE mBoss-2 (jump)-9"
    };

    public string[] mBosss2Jump
    {
        get
        {
            return m_mBoss2Jump;
        }
    }

    private string[] m_mBoss2Land = new string[]
    {
        f_VOICE + "MBoss-2/VOICE mBoss-2 (landing)-4",
        f_VOICE + "MBoss-2/VOICE mBoss-2 (landing)-6",
        f_VOICE + "MBoss-2/VOICE mBoss-2 (landing)-7"
    };

    public string[] mBosss2Land
    {
        get
        {
            return m_mBoss2Land;
        }
    }

    private string[] m_mBoss2Stressed = new string[]
  {
        f_VOICE + "MBoss-2/VOICE mBoss-2 (stress)-1",
        f_VOICE + "MBoss-2/VOICE mBoss-2 (stress)-2"
  };

    public string[] mBosss2stressed
    {
        get
        {
            return m_mBoss2Stressed;
        }
    }

    //------------------------------------------

    private string[] m_gallyKidnap = new string[]
      {
        f_VOICE + "Cat/VOICE Cat(Kidnap ingame)",
        f_VOICE + "Cat/VOICE Cat(Kidnap ingame)-2"
      };

    /// <summary>
    /// The gally lists read from the Cat folder. The first kidnap entry has no number suffix and
    /// the second ends in -2.
    /// </summary>
    public string[] gallyKidnap
    {
        get
        {
            return m_gallyKidnap;
        }
    }

    private string[] m_gallyStressed = new string[]
    {
        f_VOICE + "Cat/VOICE Cat(stress)-2",
        f_VOICE + "Cat/VOICE Cat(stress)-3",
        f_VOICE + "Cat/VOICE Cat(stress)-6"
    };

    public string[] gallyStressed
    {
        get
        {
            return m_gallyStressed;
        }
    }

    private string[] m_gallyAttack = new string[]
    {
        f_VOICE + "Cat/VOICE Cat(Attack)-2",
        f_VOICE + "Cat/VOICE Cat(Attack)-5",
        f_VOICE + "Cat/VOICE Cat(Attack)-7"
    };

    public string[] gallyAttack
    {
        get
        {
            return m_gallyAttack;
        }
    }

    private string[] m_gallyDefeat = new string[]
    {
        f_VOICE + "Cat/VOICE Cat(Defeat)-2",
        f_VOICE + "Cat/VOICE Cat(Defeat)-5"
    };

    public string[] gallyDefeat
    {
        get
        {
            return m_gallyDefeat;
        }
    }

    /// <summary>
    /// The comma after the second jump path is legal in a C# array initializer and adds no element,
    /// so gallyJump has length 2.
    /// </summary>
    private string[] m_gallyJump = new string[]
    {
        f_VOICE + "Cat/VOICE Cat(jump)-2",
        f_VOICE + "Cat/VOICE Cat(jump)-3",

    };

    public string[] gallyJump
    {
        get
        {
            return m_gallyJump;
        }
    }

    private string[] m_gallyLanding = new string[]
    {
        f_VOICE + "Cat/VOICE Cat(Landing)-3",
        f_VOICE + "Cat/VOICE Cat(Landing)-4"
    };

    public string[] gallyLanding
    {
        get
        {
            return m_gallyLanding;
        }
    }

    //------------------------------------

    private string[] m_block1 = new string[]
        {
        f_SFXBlock + "Block-1-1",
        f_SFXBlock + "Block-1-2" ,
        f_SFXBlock + "Block-1-3"
        };

    /// <summary>
    /// All ten block lists follow one pattern: list n holds "Block-n-1" to "Block-n-3" under the
    /// block-break folder, so each has exactly three entries. A new variant must be added to the
    /// matching list by hand.
    /// </summary>
    public string[] block1
    {
        get
        {
            return m_block1;
        }
    }

    private string[] m_block2 = new string[]
        {
        f_SFXBlock + "Block-2-1",
        f_SFXBlock + "Block-2-2" ,
        f_SFXBlock + "Block-2-3"
        };

    public string[] block2
    {
        get
        {
            return m_block2;
        }
    }

    private string[] m_block3 = new string[]
        {
        f_SFXBlock + "Block-3-1",
        f_SFXBlock + "Block-3-2" ,
        f_SFXBlock + "Block-3-3"
        };

    public string[] block3
    {
        get
        {
            return m_block3;
        }
    }

    private string[] m_block4 = new string[]
        {
        f_SFXBlock + "Block-4-1",
        f_SFXBlock + "Block-4-2" ,
        f_SFXBlock + "Block-4-3"
        };

    public string[] block4
    {
        get
        {
            return m_block4;
        }
    }

    private string[] m_block5 = new string[]
        {
        f_SFXBlock + "Block-5-1",
        f_SFXBlock + "Block-5-2" ,
        f_SFXBlock + "Block-5-3"
        };

    public string[] block5
    {
        get
        {
            return m_block5;
        }
    }

    private string[] m_block6 = new string[]
        {
        f_SFXBlock + "Block-6-1",
        f_SFXBlock + "Block-6-2" ,
        f_SFXBlock + "Block-6-3"
        };

    public string[] block6
    {
        get
        {
            return m_block6;
        }
    }

    private string[] m_block7 = new string[]
        {
        f_SFXBlock + "Block-7-1",
        f_SFXBlock + "Block-7-2" ,
        f_SFXBlock + "Block-7-3"
        };

    public string[] block7
    {
        get
        {
            return m_block7;
        }
    }

    private string[] m_block8 = new string[]
        {
        f_SFXBlock + "Block-8-1",
        f_SFXBlock + "Block-8-2" ,
        f_SFXBlock + "Block-8-3"
        };

    public string[] block8
    {
        get
        {
            return m_block8;
        }
    }

    private string[] m_block9 = new string[]
        {
        f_SFXBlock + "Block-9-1",
        f_SFXBlock + "Block-9-2" ,
        f_SFXBlock + "Block-9-3"
        };

    public string[] block9
    {
        get
        {
            return m_block9;
        }
    }

    private string[] m_block10 = new string[]
        {
        f_SFXBlock + "Block-10-1",
        f_SFXBlock + "Block-10-2" ,
        f_SFXBlock + "Block-10-3"
        };

    public string[] block10
    {
        get
        {
            return m_block10;
        }
    }

    /// <summary>
    /// bonusMark is built from f_SFX plus "InGame/", one folder above the block-break clips, giving
    /// for instance "Sounds/SFX/InGame/ClearBonus-2".
    /// </summary>
    private string[] m_bonusMark = new string[]
        {
        f_SFX + "InGame/ClearBonus-1",
        f_SFX + "InGame/ClearBonus-2"
        };

    public string[] bonusMark
    {
        get
        {
            return m_bonusMark;
        }
    }
}
