/*
 * Tests the game mode's rules by driving its private state through the Play helper: each rule test
 * except the last starts from Play.Fresh, sets fields by name inside Play.Run, calls game methods
 * by name and then reads back fields, Dps or button texts. The last test needs no game state; it
 * round-trips values through CorpusLowLevel under a foreign culture.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using Engine;
using Game;
using Xunit;

namespace Cluster.Tests
{
    /// <summary>
    /// The game's rules that the jobs rest on, through the game mode's own methods.
    /// </summary>
    public class RuleTests
    {
        [Fact]
        public void ShipPricesGrowWithEveryShipOwnedAndABatchSumsThem()
        {
            Play.Fresh();
            Assert.Equal(new[] { 480, 11.5, 48 }, new[] { ModeGaCL.c_shipTable[2].baseCost, ModeGaCL.c_shipTable[2].exponent, ModeGaCL.c_shipTable[2].dps });
            Assert.Equal(new[] { 3840.0, 11, 288 }, new[] { ModeGaCL.c_shipTable[3].baseCost, ModeGaCL.c_shipTable[3].exponent, ModeGaCL.c_shipTable[3].dps });
            // With nothing owned, the price of one ship 0 is exactly its base of 4.
            Assert.Equal(4.0, Play.Call("calculateCost", 0));
            double batch = Play.Run(() =>
            {
                Play.Counts[0] = 10;
                Play.Set("m_buyAmount", 10);
                return (double)Play.Call("calculateCost", 0);
            });
            // With 10 owned and a batch of 10, the price is the sum for n = 10 to 19 of 4 ×
            // 1.07^n, matched to 6 decimal places.
            Assert.Equal(Enumerable.Range(10, 10).Sum(n => 4 * Math.Pow(1.07, n)), batch, 6);
        }

        [Fact]
        public void LevelsMultiplyIncomeAtEachThreshold()
        {
            Play.Fresh();
            // The multiplier after the top level is the product of all 32 entries of row 1 of the
            // level table.
            double all = Enumerable.Range(0, 32).Aggregate(1.0, (m, t) => m * ModeGaCL.c_shipLevels[1, t]);
            // Counts and expected results are matched by index: 24 is one short of the first
            // threshold and so has level -1 and multiplier 1, 25 gives level 0 and ×2, 50 gives
            // level 1 and ×4, and 3000 is past every threshold.
            int[] counts = { 24, 25, 50, 3000 };
            int[] levels = { -1, 0, 1, 31 };
            double[] multipliers = { 1, 2, 4, all };
            string[] next = { "L1 at 25 (x 2)", "L2 at 50 (x 2)", "L3 at 100 (x 2)", "Max level" };
            Play.Set("m_showLevel", true);
            for (int i = 0; i < counts.Length; i++)
            {
                // The asserts below read state this lambda leaves behind, so each iteration's
                // results are checked before the next count is set.
                Play.Run(() =>
                {
                    Play.Counts[0] = counts[i];
                    Play.Call("calculateDPS", 0);
                    Play.Call("updateShipButtonText", 0);
                });
                Assert.Equal(levels[i], Play.Get<int[]>("m_shipLevel")[0]);
                Assert.Equal(multipliers[i], Play.Get<double[]>("m_shipLevelMult")[0]);
                // Dps is the count times the level multiplier; for example 50 × 4 = 200.
                Assert.Equal(counts[i] * multipliers[i], Play.Dps[0]);
                Assert.Equal(next[i], Play.ShipButtons[0].m_extraText[2].m_text);
            }
        }

        [Fact]
        public void EventsMultiplyTheirShipOrAllShipsAndRaiseThePpiBonus()
        {
            Play.Fresh();
            Play.Run(() =>
            {
                bool[] bought = Play.Get<bool[]>("m_eventPurchased");
                bought[0] = true;   // NASA: Scouts x2
                bought[2] = true;   // Fusion Reactor: production x2
                bought[9] = true;   // Advanced AI: PPI bonus +0.2%
                Play.Set("m_ppi", 10.0);
                Play.Counts[0] = 1;
                Play.Counts[1] = 1;
                Play.Call("calculateDPS", 0);
                Play.Call("calculateDPS", 1);
            });
            // A ppi of 10 with event 9 bought gives a bonus of 2.2.
            Assert.Equal(2.2, Play.Get<double>("m_ppiBonus"), 6);
            // Ship 0 earns 1 ship × 2 from event 0 × 2 from event 2 × 1.22, the factor expected
            // from that bonus.
            Assert.Equal(1 * 2 * 2 * 1.22, Play.Dps[0], 6);
            // Ship 1 starts from 8 per ship and is lifted only by the all-ship event and the
            // bonus.
            Assert.Equal(8 * 2 * 1.22, Play.Dps[1], 6);
        }

        [Fact]
        public void AStagesFinalEventWaitsWhileOthersAreOffered()
        {
            Play.Fresh();
            Play.Run(() =>
            {
                bool[] bought = Play.Get<bool[]>("m_eventPurchased");
                for (int t = 0; t < 10; t++) bought[t] = true;
                Play.Call("updateEventButtonText");
            });
            // With events 0 to 9 bought, only event 10 is offered and the remaining buttons hold
            // -1.
            Assert.Equal(new[] { 10, -1, -1, -1, -1, -1 }, Play.EventButtons.Select(b => b.m_id));
            Assert.False(Play.Get<bool>("m_nextStageEvent"));
        }

        [Fact]
        public void AscendKeepsThePlayTimeWhereAHardResetClearsIt()
        {
            Play.Fresh();
            object[] ascended = Play.Run(() =>
            {
                Play.Set("m_playTime", 5000L);
                Play.Set("m_ppi", 1.0);
                Play.Set("m_newPpi", 2.0);
                // An ascend, reset(false), adds the new ppi to the old (1 + 2 = 3), keeps the play
                // time and records it as the last ascend time.
                Play.Call("reset", false);
                return new object[] { Play.Get<double>("m_ppi"), Play.Get<long>("m_playTime"), Play.Get<long>("m_lastAscend") };
            });
            Assert.Equal(new object[] { 3.0, 5000L, 5000L }, ascended);
            object[] reset = Play.Run(() =>
            {
                Play.Call("reset", true);
                return new object[] { Play.Get<double>("m_ppi"), Play.Get<long>("m_playTime"), Play.Get<long>("m_lastAscend") };
            });
            // A hard reset, reset(true), zeroes ppi and play time and sets the last ascend time to
            // -1.
            Assert.Equal(new object[] { 0.0, 0L, -1L }, reset);
        }

        [Fact]
        public void BigNumbersAreWrittenWithSeparatorsNamesOrExponents()
        {
            Play.Fresh();
            Func<double, object> big = n => Play.Call("bigNumStr", n);
            // 999999.9 is written as 999,999, so the fraction is dropped rather than rounded up.
            Assert.Equal("999,999", big(999999.9));
            Assert.Equal("1 million", big(1e6));
            Assert.Equal("2.5 billion", big(2.5e9));
            Assert.Equal("1 duotrigintillion", big(1e99));
            // Past the largest named value the number is written with an exponent.
            Assert.Equal("1.5E102", big(1.5e102));
        }

        [Fact]
        public void SavedValuesReadBackExactlyInAnyCulture()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // de-DE writes decimals with a comma, so exact read-back shows the saved text does not
            // follow the current culture.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                long ticks = DateTime.Now.Ticks;
                CorpusLowLevel corpus = new CorpusLowLevel();
                corpus.add("double", 1.2345678901234567e80);
                corpus.add("ticks", ticks);
                corpus.add("int", -1);
                corpus.add("ints", new[] { 3, -4 });
                corpus.add("bools", new[] { true, false });
                corpus.add("none", new bool[0]);
                // The angle brackets frame the output; reading starts at 1, just after the opening
                // one.
                string text = "<" + corpus.corpusOut() + ">";
                int pos = 1;
                CorpusLowLevel read = new CorpusLowLevel();
                read.corpusIn(text, ref pos);
                // Reading must stop on the closing bracket, having consumed exactly the saved
                // text.
                Assert.Equal(text.Length - 1, pos);
                Assert.Equal(1.2345678901234567e80, read.readDouble("double"));
                Assert.Equal(ticks, read.readLong("ticks"));
                Assert.Equal(-1, read.readInt("int", 0));
                Assert.Equal(new[] { 3, -4 }, new[] { read.readInt("ints", 0), read.readInt("ints", 1) });
                Assert.Equal(new[] { true, false }, new[] { read.readBool("bools", 0), read.readBool("bools", 1) });
                Assert.Equal(0, read.getLength("none"));
            }
            finally
            {
                // Restoring the culture keeps de-DE from leaking into other tests on this thread.
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
