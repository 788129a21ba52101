/*
 * Follows if/else/endif nesting line by line through a text and classifies each conditional block
 * against one LOCALPROP value and one INTERCO_GNU value. For each plain line it reports whether
 * that line sits outside every branch that doesn't apply. IfDetectInit must run first: it creates
 * the per-depth array in statusCur and builds regex fragments for the configured value and for the
 * other values. IfDetectCurr is then called once per line in order. It keeps currentDepth and
 * depthNeedlessBlock between calls, asks GetInfoAboutIfBlok for the keyword and GetStatusIf for
 * the condition, and returns statusCur.
 */
using System.Collections.Generic;

namespace TelleTec
{
    public class GrPU2IfBlockIdent
    {
        GrRegExp cpyRegExp = new GrRegExp();
        StatusNeedCurStr statusCur = new StatusNeedCurStr();
        /// <summary>
        /// Goes up by 1 at each if and down by 1 at each endif, so the outermost block is at depth
        /// 1.
        /// </summary>
        private int currentDepth = 0;                               //储存当前if嵌套层数
        /// <summary>
        /// When the ENDIF branch runs, currentDepth has already been lowered, so the closing
        /// block's slot is one above it.
        /// </summary>
        private int currentDepth4ENDIF = 0;                        //储存ENDIF当前if嵌套层数
        /// <summary>
        /// Depth of the outermost block whose current branch doesn't apply; 0 means there is none.
        /// While it is nonzero, plain lines are not flagged notIfFl.
        /// </summary>
        private int depthNeedlessBlock = 0;                         //层数不需要到的层数

        /// <summary>
        /// [^end] is a character class: "if" must follow one character other than e, n or d. This
        /// keeps "endif" from matching, and it also means an "if" at the very start of a string
        /// doesn't match.
        /// </summary>
        public string strREIf = "[^end]if";                         // 正则if
        public string strREElse = "else";                           // 正则else
        public string strREEndif = "endif";                         // 正则endif
        PosInIfBlok posInIf = new PosInIfBlok();
        /// <summary>
        /// These fragments are appended to the comparison patterns. The *Need* fields hold the
        /// configured value; the *Usles* fields hold an alternation of the other values, such as
        /// "(HOLE11542|HOLE21904|SUREPRRNG|TWOBOLE)" when localProp is NODPNDHOLE.
        /// </summary>
        private string localProp4EquNeedStatus;                       //一些if判断结构中的工艺状态
        private string localProp4NotEquNeedStatus;
        private string localProp4EquUslesStatus;
        private string localProp4NotEquUslesStatus;
        private string intercoGnu4EquNeedStatus;  
        private string intercoGnu4NotEquNeedStatus;
        private string intercoGnu4EquUslesStatus;
        private string intercoGnu4NotEquUslesStatus;

        public int FirstNeedString(string startStringRegExp, ref List<string> allStringsFile)
        {
            int i = 0;
            while (i < allStringsFile.Count && allStringsFile[i] != null)
            {
                if (cpyRegExp.REFindInSring(allStringsFile[i], startStringRegExp) > 0)
                {
                    return i;
                }
                i++;
            }
            return 0;
        }
        public void IfDetectInit(ref List<string> allStringsFile, int curStrFile, string localProp, string intercoGnu)
        {
            // Indexed by depth, so if blocks can nest at most four deep.
            statusCur.arrRngAndNameIfBlc = new TYPEDEVBASE[5];
            statusCur.stopPars = CmdWork.Work;
            statusCur.devType = TYPEDEVBASE.GENERAL;

            #region определение if условий для конкретного ЛПП
            // Only NODPNDHOLE and TWOBOLE are handled here. For any other localProp, the four
            // fragments keep their earlier values, which are null on a new object. A null
            // concatenates as "", which leaves patterns that match any LOCALPROP comparison.
            if (localProp == LOCALPROP.NODPNDHOLE.ToString() )
            {
                // The == and != checks use the same value, so "if LOCALPROP != NODPNDHOLE" marks a
                // then-branch that doesn't apply.
                localProp4NotEquNeedStatus = localProp4EquNeedStatus = localProp;
                localProp4EquUslesStatus = localProp4NotEquUslesStatus = 
                    "(" 
                    + LOCALPROP.HOLE11542 + "|" 
                    + LOCALPROP.HOLE21904 + "|" 
                    + LOCALPROP.SUREPRRNG + "|" 
                    + LOCALPROP.TWOBOLE 
                    +")";
            }

             #endregion
            #region определение if условий для конкретного ЛПП
            else if (localProp == LOCALPROP.TWOBOLE.ToString())
            {
                localProp4NotEquNeedStatus = localProp4EquNeedStatus = localProp;
                localProp4EquUslesStatus = localProp4NotEquUslesStatus = "("
                    + LOCALPROP.HOLE11542 + "|"
                    + LOCALPROP.HOLE21904 + "|"
                    + LOCALPROP.SUREPRRNG + "|"
                    + LOCALPROP.NODPNDHOLE
                    + ")";
            }
            #endregion
            #region определение if условий для конкретного Gnu устройства
            if (intercoGnu == INTERCO_GNU.NOINTEGR.ToString())
            {
                intercoGnu4NotEquNeedStatus = intercoGnu4EquNeedStatus = intercoGnu;
                intercoGnu4EquUslesStatus = intercoGnu4NotEquUslesStatus =
                    "("
                    + INTERCO_GNU.GNU3INTEG
                    + ")";
            }
            else if (intercoGnu == INTERCO_GNU.GNU3INTEG.ToString())
            {
                intercoGnu4NotEquNeedStatus = intercoGnu4EquNeedStatus = intercoGnu;
                intercoGnu4EquUslesStatus = intercoGnu4NotEquUslesStatus =
                    "("
                    + INTERCO_GNU.NOINTEGR +
                    ")";
            }

            #endregion
        }

        /// <summary>
        /// Call this for every line in order, because depth and skip state carry over. Example with
        /// localProp NODPNDHOLE: "  if LOCALPROP != NODPNDHOLE" raises the depth to 1, is classed
        /// NOEQNEED and sets depthNeedlessBlock to 1, so the plain lines after it keep notIfFl
        /// false. "else" turns slot 1 into NOEQNEEDELS and clears the skip, so later plain lines
        /// return true. "endif" lowers the depth to 0 and stores NOEQNEEDEND in slot 1.
        /// </summary>
        public StatusNeedCurStr IfDetectCurr(string curStrFile)
        {
            TYPEBLK curIfType;
            PosInIfBlok posIf;
            #region if то
            if ((cpyRegExp.REFindInSring(curStrFile, strREIf) > 0) |
               (cpyRegExp.REFindInSring(curStrFile, strREElse) > 0) |
               (cpyRegExp.REFindInSring(curStrFile, strREEndif) > 0))
            {
                posIf = GetInfoAboutIfBlok(curStrFile);

                // The depth changes before classification, so an IF writes the new block's slot
                // and an ELSE writes the slot of the block it belongs to.
                currentDepth += posIf.cntCurIfConstr;

                curIfType = posIf.curIfType;
                statusCur.notIfFl = false;
                if (curIfType == TYPEBLK.IF)
                {
                    statusCur.devType = GetStatusIf(curStrFile, localProp4EquNeedStatus, localProp4NotEquNeedStatus,
                                                              localProp4EquUslesStatus, localProp4NotEquUslesStatus,
                                                              intercoGnu4EquNeedStatus, intercoGnu4NotEquNeedStatus,
                                                              intercoGnu4EquUslesStatus, intercoGnu4NotEquUslesStatus);
                    // Holds the depth of the latest UST_TYPE block; it is reset to 0 at that
                    // block's endif.
                    if (statusCur.devType == TYPEDEVBASE.ECN | statusCur.devType == TYPEDEVBASE.GNU)
                        statusCur.depthNeedTypIfBlock = currentDepth;
                    statusCur.arrRngAndNameIfBlc[currentDepth] = statusCur.devType;
                    // NOEQNEED (a != test on the configured value) and EQuseless (an == test on
                    // another value) have then-branches that don't apply. Only the first such
                    // block sets the depth, so blocks nested inside it leave it unchanged.
                    if (depthNeedlessBlock == 0 && statusCur.devType != TYPEDEVBASE.ECN && statusCur.devType != TYPEDEVBASE.GNU &&
                       (statusCur.devType == TYPEDEVBASE.NOEQNEED | statusCur.devType == TYPEDEVBASE.EQuseless))
                        depthNeedlessBlock = currentDepth;
                }
                if (curIfType == TYPEBLK.ELSE)
                {
                    // ECN and GNU swap, and every other listed kind gets its ELS form. Any other
                    // slot value, such as UNREALIF, leaves devType as the previous keyword line
                    // set it, and that value is then stored.
                    if (statusCur.arrRngAndNameIfBlc[currentDepth] == TYPEDEVBASE.ECN)
                        statusCur.devType = TYPEDEVBASE.GNU;
                    else if (statusCur.arrRngAndNameIfBlc[currentDepth] == TYPEDEVBASE.GNU)
                        statusCur.devType = TYPEDEVBASE.ECN;
                    else if (statusCur.arrRngAndNameIfBlc[currentDepth] == TYPEDEVBASE.EQNEED)
                        statusCur.devType = TYPEDEVBASE.EQNEEDELS;
                    else if (statusCur.arrRngAndNameIfBlc[currentDepth] == TYPEDEVBASE.NOEQuseless)
                        statusCur.devType = TYPEDEVBASE.NOEQuselessELS;
                    else if (statusCur.arrRngAndNameIfBlc[currentDepth] == TYPEDEVBASE.EQuseless)
                        statusCur.devType = TYPEDEVBASE.EQuselessELS;
                    else if (statusCur.arrRngAndNameIfBlc[currentDepth] == TYPEDEVBASE.NOEQNEED)
                        statusCur.devType = TYPEDEVBASE.NOEQNEEDELS;
                    statusCur.arrRngAndNameIfBlc[currentDepth] = statusCur.devType;
                    // The else of the block that started the skip ends it. The else of a block
                    // that applies (EQNEEDELS, NOEQuselessELS) starts a skip if none is active.
                    if (depthNeedlessBlock == currentDepth &
                        (statusCur.devType == TYPEDEVBASE.NOEQNEEDELS | statusCur.devType == TYPEDEVBASE.EQuselessELS))
                        depthNeedlessBlock = 0;
                    if (depthNeedlessBlock == 0 &
                        (statusCur.devType == TYPEDEVBASE.EQNEEDELS | statusCur.devType == TYPEDEVBASE.NOEQuselessELS))
                        depthNeedlessBlock = currentDepth;
                }

                if (curIfType == TYPEBLK.ENDIF)
                {
                    currentDepth4ENDIF = currentDepth + 1;

                    if (statusCur.arrRngAndNameIfBlc[currentDepth4ENDIF] == TYPEDEVBASE.ECN)
                    {
                        statusCur.devType = TYPEDEVBASE.END;
                        statusCur.depthNeedTypIfBlock = 0;
                    }
                    else if (statusCur.arrRngAndNameIfBlc[currentDepth4ENDIF] == TYPEDEVBASE.GNU)
                    {
                        statusCur.devType = TYPEDEVBASE.END;
                        statusCur.depthNeedTypIfBlock = 0;
                    }
                    else if (statusCur.arrRngAndNameIfBlc[currentDepth4ENDIF] == TYPEDEVBASE.EQNEED)
                    {
                        statusCur.devType = TYPEDEVBASE.EQNEEDEND;
                    }
                    else if (statusCur.arrRngAndNameIfBlc[currentDepth4ENDIF] == TYPEDEVBASE.NOEQNEED)
                    {
                        statusCur.devType = TYPEDEVBASE.NOEQNEEDEND;
                    }
                    else if (statusCur.arrRngAndNameIfBlc[currentDepth4ENDIF] == TYPEDEVBASE.EQNEEDELS)
                    {
                        statusCur.devType = TYPEDEVBASE.EQNEEDEND;
                    }
                    else if (statusCur.arrRngAndNameIfBlc[currentDepth4ENDIF] == TYPEDEVBASE.NOEQNEEDELS)
                    {
                        statusCur.devType = TYPEDEVBASE.NOEQNEEDEND;
                    }
                    else if (statusCur.arrRngAndNameIfBlc[currentDepth4ENDIF] == TYPEDEVBASE.EQuseless)
                    {
                        statusCur.devType = TYPEDEVBASE.EQuselessEND;
                    }
                    else if (statusCur.arrRngAndNameIfBlc[currentDepth4ENDIF] == TYPEDEVBASE.NOEQuseless)
                    {
                        statusCur.devType = TYPEDEVBASE.NOEQuselessEND;
                    }
                    else if (statusCur.arrRngAndNameIfBlc[currentDepth4ENDIF] == TYPEDEVBASE.EQuselessELS)
                    {
                        statusCur.devType = TYPEDEVBASE.EQuselessEND;
                    }
                    else if (statusCur.arrRngAndNameIfBlc[currentDepth4ENDIF] == TYPEDEVBASE.NOEQuselessELS)
                    {
                        statusCur.devType = TYPEDEVBASE.NOEQuselessEND;
                    }
                    else statusCur.devType = TYPEDEVBASE.UNREALEND;
                    statusCur.arrRngAndNameIfBlc[currentDepth4ENDIF] = statusCur.devType;
                    // Only the endif of the block that started the skip clears it; endifs of
                    // blocks nested inside it leave it as is.
                    if (depthNeedlessBlock == currentDepth4ENDIF)
                        depthNeedlessBlock = 0;
                }
                #endregion
            }
            else
            {
                // Inside a skipped region notIfFl stays false. The keyword line that started the
                // region set it false, and nothing sets it true again until depthNeedlessBlock is
                // 0.
                if (depthNeedlessBlock == 0)
                {
                   statusCur.notIfFl = true;
                }
            }
            return statusCur;
        }
        /// <summary>
        /// возвр. опр. блока if-endif
        /// </summary>
        /// <param name="curStr">текущая строка</param>
        private PosInIfBlok GetInfoAboutIfBlok(string curStr)
        {
            // The three checks are not chained with else, so a later match overwrites an earlier
            // one: endif beats else, and else beats if. A line that matches none of them leaves
            // posInIf unchanged.
            if (cpyRegExp.REFindInSring(curStr, strREIf) > 0)
            {
                // cntCurIfConstr is the depth change: +1 for if, 0 for else, -1 for endif.
                posInIf.cntCurIfConstr = 1;
                posInIf.curIfType = TYPEBLK.IF;
            }
            if (cpyRegExp.REFindInSring(curStr, strREElse) > 0)
            {
                posInIf.cntCurIfConstr = 0;
                posInIf.curIfType = TYPEBLK.ELSE;
            }
            if (cpyRegExp.REFindInSring(curStr, strREEndif) > 0)
            {
                posInIf.cntCurIfConstr = -1;
                posInIf.curIfType = TYPEBLK.ENDIF;
            }
            return posInIf;
        }

       /// <summary>
       /// The parameters share the fields' names and hide them here. The first test that matches
       /// wins, in this order: ECN, GNU, ==need, !=need, ==useless, !=useless; anything else is
       /// UNREALIF. Example with localProp NODPNDHOLE: " if LOCALPROP == TWOBOLE" fails every test
       /// before ==useless, then matches the alternation ending in TWOBOLE, so the result is
       /// EQuseless.
       /// </summary>
       public TYPEDEVBASE GetStatusIf(string strIf, string localProp4EquNeedStatus, string localProp4NotEquNeedStatus,
                                                    string localProp4EquUslesStatus, string localProp4NotEquUslesStatus,
                                                    string intercoGnu4EquNeedStatus, string intercoGnu4NotEquNeedStatus,
                                                    string intercoGnu4EquUslesStatus, string intercoGnu4NotEquUslesStatus)
        {
            if (GetEquEcnStatus(strIf)) return TYPEDEVBASE.ECN;
            else if
                (GetEquGnuStatus(strIf)) return TYPEDEVBASE.GNU;
            else if
                (GetEquNeedStatus(strIf, localProp4EquNeedStatus, intercoGnu4EquNeedStatus)) return TYPEDEVBASE.EQNEED;
            else if
                (GetNotEquNeedStatus(strIf, localProp4NotEquNeedStatus, intercoGnu4NotEquNeedStatus)) return TYPEDEVBASE.NOEQNEED;
            else if
                (GetEquUslesStatus(strIf, localProp4EquUslesStatus, intercoGnu4EquUslesStatus)) return TYPEDEVBASE.EQuseless;
            else if
                (GetNotEquUslesStatus(strIf, localProp4NotEquUslesStatus, intercoGnu4NotEquUslesStatus)) return TYPEDEVBASE.NOEQuseless;
            else return TYPEDEVBASE.UNREALIF;
        }
        /// <summary>
        /// проверяет тип ecn
        /// </summary>
        /// <param name="strIfBlock">блок if-endif</param>
        /// <returns>true - ecn</returns>
        private bool GetEquEcnStatus(string strIfBlock)
        {
            string regExpCmpr = @"if.*UST_TYPE.*==.*ECN";

            if (cpyRegExp.REFindInSring(strIfBlock, regExpCmpr) > 0)
            {
                return true; //выбор
            }
            else return false;   //невыбор
        }
        /// <summary>
        /// проверяет тип GNU 
        /// </summary>
        /// <param name="strIfBlock">блок if-endif</param>
        /// <returns>true - gnu</returns>
        private bool GetEquGnuStatus(string strIfBlock)
        {
            string regExpCmpr = @"if.*UST_TYPE.*==.*GNU";

            if (cpyRegExp.REFindInSring(strIfBlock, regExpCmpr) > 0)
            {
                return true; //выбор
            }
            else return false;   //невыбор
        }

        /// <summary>
        /// проверяет устройство на равенство локалпропа или флага интеграции
        /// </summary>
        /// <param name="strIfBlock">блок if-endif</param>
        /// <param name="localPropStatus">значение локалпропа</param>
        /// <returns>true - выбор</returns>
        private bool GetEquNeedStatus(string strIfBlock, string localPropStatus, string intercoGnuStatus)
        {
            // [^;] before "if" and [^;]* after it mean the keyword must appear before any ';' that
            // follows the if. The == pattern can't match "!=", since that operator has only one
            // '='.
            string[] regExpCmpr = new string[2] { @"[^;]if[^;]*LOCALPROP.*==.*" + localPropStatus,
                                                  @"[^;]if[^;]*INTERCO_GNU.*==.*" + intercoGnuStatus};

            foreach (string curExpCmp in regExpCmpr)
            {
                if (cpyRegExp.REFindInSring(strIfBlock, curExpCmp) > 0)
                {
                    return true; //выбор
                }
            }
            return false;   //невыбор
        }
        /// <summary>
        /// проверяет устройство на несовпадение локалпропа или флага интеграции
        /// </summary>
        /// <param name="strIfBlock">блок if-endif</param>
        /// <param name="localPropStatus">значение локалпропа</param>
        /// <returns>true - выбор</returns>
        private bool GetNotEquNeedStatus(string strIfBlock, string localPropStatus, string intercoGnuStatus)
        {
            string[] regExpCmpr = new string[2] { @"[^;]if[^;]*LOCALPROP.*!=.*" + localPropStatus,
                                                  @"[^;]if[^;]*INTERCO_GNU.*!=.*" + intercoGnuStatus};

            foreach (string curExpCmp in regExpCmpr)
            {
                if (cpyRegExp.REFindInSring(strIfBlock, curExpCmp) > 0)
                {
                    return true; //выбор
                }
            }
            return false;   //невыбор
        }
        /// <summary>
        /// проверяет устройство на равенство версии, локалпропа или флага интеграции
        /// </summary>
        /// <param name="strIfBlock">блок if-endif</param>
        /// <param name="localPropStatus">значение локалпропа</param>
        /// <returns>true - выбор</returns>
        private bool GetEquUslesStatus(string strIfBlock, string localPropStatus, string intercoGnuStatus)
        {
            // DEST_VERSION has no value fragment, so any version equality is classed EQuseless,
            // whatever version it names.
            string[] regExpCmpr = new string[3] { @"if.*DEST_VERSION.*==", @"[^;]if[^;]*LOCALPROP.*==.*" + localPropStatus,
                                                  @"[^;]if[^;]*INTERCO_GNU.*==.*" + intercoGnuStatus};

            foreach (string curExpCmp in regExpCmpr)
            {
                if (cpyRegExp.REFindInSring(strIfBlock, curExpCmp) > 0)
                {
                    return true; //выбор
                }
            }
            return false;   //невыбор
        }
        /// <summary>
        /// проверяет устройство на несовпадение версии, локалпропа или флага интеграции
        /// </summary>
        /// <param name="strIfBlock">блок if-endif</param>
        /// <param name="localPropStatus">значение локалпропа</param>
        /// <returns>true - выбор</returns>
        private bool GetNotEquUslesStatus(string strIfBlock, string localPropStatus, string intercoGnuStatus)
        {
            string[] regExpCmpr = new string[3] { @"if.*DEST_VERSION.*!=", @"[^;]if[^;]*LOCALPROP.*!=.*" + localPropStatus,
                                                  @"[^;]if[^;]*INTERCO_GNU.*!=.*" + intercoGnuStatus};

            foreach (string curExpCmp in regExpCmpr)
            {
                if (cpyRegExp.REFindInSring(strIfBlock, curExpCmp) > 0)
                {
                    return true; //выбор
                }
            }
            return false;   //невыбор
        }
    }
}
