/*
 * Runs a small script through GrPU2IfBlockIdent one line at a time and checks each line's branch
 * type and kept flag against a table. It then initialises again with other options to check how
 * conditions on values other than the chosen ones are classed.
 */
using System.Collections.Generic;
using TelleTec;
using Xunit;

namespace Tests
{
    public class GrPU2IfBlockIdentTests
    {
        [Fact]
        public void EachLineGetsItsBranchAndWhetherItIsKept()
        {
            List<string> script = new List<string>
            {
                "# header",
                "  start",
                "  if (UST_TYPE == ECN)",
                "    ecn line",
                "  else",
                "    gnu line",
                "  endif",
                "  if (LOCALPROP == NODPNDHOLE)",
                "    own hole line",
                "  endif",
                "  if (LOCALPROP == TWOBOLE)",
                "    other hole line",
                "  else",
                "    no other hole line",
                "  endif",
                "  if (INTERCO_GNU != NOINTEGR)",
                "    integration line",
                "  endif",
                "  last line"
            };
            // One row per line from start on; directive lines are never kept, and neither are
            // lines under a condition that fails for the options, such as TWOBOLE while NODPNDHOLE
            // is set.
            object[,] expected =
            {
                { TYPEDEVBASE.GENERAL, true },
                { TYPEDEVBASE.ECN, false }, { TYPEDEVBASE.ECN, true },
                { TYPEDEVBASE.GNU, false }, { TYPEDEVBASE.GNU, true },
                { TYPEDEVBASE.END, false },
                { TYPEDEVBASE.EQNEED, false }, { TYPEDEVBASE.EQNEED, true },
                { TYPEDEVBASE.EQNEEDEND, false },
                { TYPEDEVBASE.EQuseless, false }, { TYPEDEVBASE.EQuseless, false },
                { TYPEDEVBASE.EQuselessELS, false }, { TYPEDEVBASE.EQuselessELS, true },
                { TYPEDEVBASE.EQuselessEND, false },
                { TYPEDEVBASE.NOEQNEED, false }, { TYPEDEVBASE.NOEQNEED, false },
                { TYPEDEVBASE.NOEQNEEDEND, false },
                { TYPEDEVBASE.NOEQNEEDEND, true }
            };

            GrPU2IfBlockIdent ident = new GrPU2IfBlockIdent();
            // The header is skipped: the start line, despite its indent, is found at index 1.
            int first = ident.FirstNeedString("start", ref script);
            Assert.Equal(1, first);
            ident.IfDetectInit(ref script, first, LOCALPROP.NODPNDHOLE.ToString(), INTERCO_GNU.NOINTEGR.ToString());
            // State carries between calls: after an endif the type stays at that block's end
            // value, so last line reports NOEQNEEDEND yet is kept.
            for (int i = first; i < script.Count; i++)
            {
                StatusNeedCurStr status = ident.IfDetectCurr(script[i]);
                Assert.Equal(expected[i - first, 0], status.devType);
                Assert.Equal(expected[i - first, 1], status.notIfFl);
            }

            // Initialised again for other options, the other values are useless in == and != alike.
            ident.IfDetectInit(ref script, first, LOCALPROP.TWOBOLE.ToString(), INTERCO_GNU.GNU3INTEG.ToString());
            Assert.Equal(TYPEDEVBASE.EQuseless, ident.IfDetectCurr("  if (INTERCO_GNU == NOINTEGR)").devType);
            // Closes the previous block so the next if is classed on its own.
            ident.IfDetectCurr("  endif");
            Assert.Equal(TYPEDEVBASE.NOEQuseless, ident.IfDetectCurr("  if (LOCALPROP != NODPNDHOLE)").devType);
        }
    }
}
