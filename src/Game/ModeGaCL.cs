/*
 * Runs an idle space-empire game as one engine mode. The constructor builds fixed tables, fonts,
 * textures and controls, then resets and loads a saved game; each update turns elapsed wall-clock
 * time into money from ship production. Buying ships or growth events spends money and refreshes
 * the derived arrays through calculateDPS, calculateCost and the button-text methods. Purchased
 * events switch on map features in m_renderFeature and advance m_curStage, which picks the map
 * hudUpdate draws. Ascending through reset(false) turns lifetime earnings into PPI, a lasting
 * percentage boost, while reset(true) wipes everything; state is saved on purchases and every 30
 * seconds.
 */
using Engine;
using System;
using System.Collections.Generic;

namespace Game
{
    /// <summary>
    /// The engine drives this mode through the overrides update, hudUpdate, creditAdWatch and the
    /// three left-mouse handlers; button callbacks wired up in the build methods carry the rest of
    /// the player's input.
    /// </summary>
    public class ModeGaCL : ModeBase
    {
        public enum c_col {name, image, baseCost, exponent, dps };
        /// <summary>
        /// One row of ship data: display name, image file stem looked up under gacl/images/hulls,
        /// price of the first ship, the percentage by which each owned ship raises the next price
        /// (exponent), and money produced per ship per second.
        /// </summary>
        public struct shipTable
        {
            public string name;
            public string image;
            public double baseCost;
            public double exponent;
            public double dps;
            /// <summary>
            /// Takes whole numbers only, so fractional values such as the 11.5 exponent of the
            /// third ship are written straight into the fields by buildTable rather than passed
            /// through here.
            /// </summary>
            public shipTable(string _name, string _image, int _baseCost, int _exponent, int _dps)
            {
                name = _name;
                image = _image;
                baseCost = _baseCost;
                exponent = _exponent;
                dps = _dps;
            }
        };

        // UI elements
        CntlButton m_ppiButton;
        CntlButton m_settingsButton;

        // The 4 views: Ships, Capitals, Events, Bonus
        CntlGroup[] m_shipPages;
        /// <summary>
        /// Root group holding the view buttons, the ship group, the event group and the PPI and
        /// settings buttons; renderShips draws it and leftMouseButtonDown hit-tests it whenever no
        /// modal panel is open.
        /// </summary>
        CntlGroup m_viewControls;
        /// <summary>
        /// Indexes 0 to 2 select the Ships, Capitals and Events views; index 3 is the Bonus button,
        /// which colorButtons enables only while an interstitial ad is loaded.
        /// </summary>
        CntlButton[] m_viewButtons;
        /// <summary>
        /// Current view id set by viewAction: 0 for the ships page, 1 for the capitals page, 2 for
        /// events; renderShips and renderGalaxy also test it for 2 before writing text over event
        /// slot 2.
        /// </summary>
        int m_viewId;
        /// <summary>
        /// Group of the six event slot buttons, made visible only in the Events view.
        /// </summary>
        CntlGroup m_eventControls;

        // Layout geometry
        public string[] c_months = new string[] { "Jan", "Feb", "Mar", "Apr", "May", "Jun", "Jul", "Aug", "Sep", "Oct", "Nov", "Dec" };
        int c_eventButtonWidth;
        int c_eventButtonHeight;
        /// <summary>
        /// Both indents are a quarter of the medium font height, set in the constructor, and pad
        /// button labels and stat-band text away from edges.
        /// </summary>
        int c_xIndent;
        int c_yIndent;
        int c_shipColumnWidth;
        /// <summary>
        /// Height of each of the two stat bands at the top of the screen, 3.5 small-font lines;
        /// many panels, buttons and map centres are placed as multiples of it.
        /// </summary>
        int c_statHeight;
        Col4 c_insufficientColor = Col4.DarkGray;
        Col4 c_gridLineColor = Col4.DarkBlue;
        /// <summary>
        /// Number of vertical background grid lines; renderBackground spaces them at viewport width
        /// divided by this and reuses that spacing for the horizontal lines.
        /// </summary>
        int c_gridSpacing = 32;
        /// <summary>
        /// Six event slots laid out as three columns of two; updateEventButtonText places a stage's
        /// final event in slot 2, so the layout needs at least three slots.
        /// </summary>
        int c_numEventButtons = 6;
        int c_bottomBar = 64;

        // Game timing details
        int c_writeTimeMS = 30000;
        /// <summary>
        /// One moon orbit takes 15 seconds; renderEarth and the Earth moon in renderSolSystem both
        /// use it, and the Earth telescope shares the same period.
        /// </summary>
        int c_moonOrbitMS = 15000;
        /// <summary>
        /// One game month is 5 seconds of play and one game year 60 seconds; renderTitle indexes
        /// c_months with (play time % year) / month, so the year must not exceed twelve months or
        /// the index reaches 12.
        /// </summary>
        int c_monthMS = 5000;
        int c_yearMS = 60000;
        /// <summary>
        /// Year shown at zero play time; renderTitle adds one year for every c_yearMS of play.
        /// </summary>
        int c_baseYear = 1960;

        // Special effect timing
        float c_clickTime = 1000; // ms
        /// <summary>
        /// Random source for the flickering marks drawn in the purge_growth wedge of the galaxy
        /// map.
        /// </summary>
        System.Random m_rand;

        // Textures
        Texture m_logo;
        /// <summary>
        /// One texture per ship, indexed like c_shipTable; loaded in the constructor before
        /// buildShipButtons assigns them to the buttons.
        /// </summary>
        Texture[] m_shipImg;
        Texture m_earth;
        Texture m_moon;
        Texture m_galaxy;
        Texture m_telescope;
        Texture m_genShip;
        Texture m_counterEarth;
        Texture m_maelstrom;
        Texture m_nebula;
        /// <summary>
        /// Sprite drawn by renderClick for each entry in m_clickList.
        /// </summary>
        Texture m_click;
        
        // Various display state
        bool m_ppChoice;
        /// <summary>
        /// While true the settings panel is drawn on top and all mouse input goes to
        /// m_settingButtons; it is checked after m_ppChoice, so the ascension panel takes input
        /// first if both are set.
        /// </summary>
        bool m_settingMode;
        /// <summary>
        /// Number of ships bought per press, taken from the m_id of the chosen amount button, so 1,
        /// 10 or 100; calculateCost sums the price of that many ships.
        /// </summary>
        int m_buyAmount;
        /// <summary>
        /// Chooses the third line of every ship button: false shows production per second, true
        /// shows the next level threshold and its multiplier.
        /// </summary>
        bool m_showLevel;
        /// <summary>
        /// Set by updateEventButtonText when the only event on offer is the one that ends the
        /// current stage; renderShips then prints a hint under slot 2.
        /// </summary>
        bool m_nextStageEvent;

        // Fonts
        FontDef m_titleFont;
        FontDef m_smallFont;
        FontDef m_medFont;
        FontDef m_largeFont;

        // Other special effects
        class clickEntry
        {
			/// <summary>
			/// Screen position of the click that spawned the effect; renderClick drifts the sprite
			/// upward from here.
			/// </summary>
			public float mx;
			public float my;
            /// <summary>
            /// Age in milliseconds, advanced by updateClickList; the entry is dropped once it
            /// passes c_clickTime.
            /// </summary>
            public float time;
            public clickEntry(float _mx, float _my)
			{
				mx = _mx; 
				my = _my;
                time = 0;
            }
        }
        /// <summary>
        /// Active click effects: leftMouseButtonDown appends, updateClickList ages and removes,
        /// renderClick draws them.
        /// </summary>
        List<clickEntry> m_clickList;

        // Special renderings
        HashSet<String> m_renderFeature;

        // UI events
        int[] m_finalEventInStage;
        /// <summary>
        /// Total events per stage, counted in buildTable along with m_finalEventInStage and shown
        /// as the denominator of the stage line in renderTitle.
        /// </summary>
        int[] m_numEvents;

        // The four button groups
        CntlGroup m_shipControls;
        /// <summary>
        /// The 1, 10 and 100 buttons in that order; buyAmount restyles them so the selected one
        /// looks filled and is disabled.
        /// </summary>
        CntlButton[] m_buyAmountButtons;
        /// <summary>
        /// The "1" button, kept so reset can pass it to buyAmount and return to single purchases.
        /// </summary>
        CntlButton m_buyOneButton;
        /// <summary>
        /// Indexed by ship id; the m_id of each button is also the ship id that buyShip reads.
        /// </summary>
        CntlButton[] m_shipButtons;
        /// <summary>
        /// Slot buttons whose m_id is rewritten by updateEventButtonText to the index of the event
        /// shown, or -1 when the slot is empty.
        /// </summary>
        CntlButton[] m_eventButtons;
        /// <summary>
        /// Ascend and Cancel buttons of the post-physical panel; they receive input only while
        /// m_ppChoice is set.
        /// </summary>
        CntlGroup m_ppButtons;
        /// <summary>
        /// Buttons of the settings panel; they receive input only while m_settingMode is set.
        /// </summary>
        CntlGroup m_settingButtons;

        // Timing information
        long m_writeTime;       // If negative will write again
        /// <summary>
        /// Wall-clock milliseconds of the last update (DateTime ticks divided by ticks per
        /// millisecond); saved and restored so the first update after loading covers the time the
        /// game was closed.
        /// </summary>
        long m_lastUpdateMS;
        /// <summary>
        /// Accumulated play time in milliseconds; it drives the in-game calendar and survives
        /// ascension, being zeroed only by a hard reset.
        /// </summary>
        long m_playTime;
        /// <summary>
        /// Play time at the last ascension, or -1 after a hard reset.
        /// </summary>
        long m_lastAscend;
        /// <summary>
        /// Remaining milliseconds of doubled income; update counts it down by elapsed time and
        /// creditAdWatch adds to it.
        /// </summary>
        long m_adBonusTime;

        // The game model
        int[] m_shipCounts;
        /// <summary>
        /// Index of the highest level threshold reached per ship, -1 below the first threshold;
        /// buttons display it plus one.
        /// </summary>
        int[] m_shipLevel;
        /// <summary>
        /// Product of the level multipliers reached per ship, rebuilt by calculateDPS.
        /// </summary>
        double[] m_shipLevelMult;
        /// <summary>
        /// Income per second per ship after count, event multipliers, PPI bonus and level
        /// multiplier; update and leftMouseButtonDown sum it.
        /// </summary>
        double[] m_shipDPS;
        /// <summary>
        /// Price of the next m_buyAmount ships of each type, refreshed whenever a count, the buy
        /// amount or the events change; colorButtons compares it with current money.
        /// </summary>
        double[] m_shipCost;
        /// <summary>
        /// Spendable money, raised by production and clicks and lowered by purchases.
        /// </summary>
        double m_curMoney;
        /// <summary>
        /// Money earned by production since the last reset; update derives m_newPpi from it, so
        /// spending never lowers it.
        /// </summary>
        double m_totalMoney;
        /// <summary>
        /// Stage of the first event not yet bought; it chooses the map and which events are
        /// offered.
        /// </summary>
        c_stage m_curStage;
        /// <summary>
        /// Percent of extra production per PPI: c_basePPIBonus plus the amounts of purchased
        /// type-13 events, recomputed in calculateDPS.
        /// </summary>
        double m_ppiBonus;
        /// <summary>
        /// PPI kept across ascensions; each point adds m_ppiBonus percent to every ship's
        /// production.
        /// </summary>
        double m_ppi;
        /// <summary>
        /// PPI an ascension would add right now, recomputed every update from m_totalMoney.
        /// </summary>
        double m_newPpi;

        // The growth events table
        bool[] m_eventPurchased;
        /// <summary>
        /// Purchased events per stage, the numerator of the stage line in renderTitle; it is not
        /// saved, so readFromLocalStorage rebuilds it from the event flags.
        /// </summary>
        int[] m_numPurchasedEvents;
        int m_totalEventsPurchased;
        /*
            Stages: earth, system, sector, galaxy.
            Types 0-11 multiply the production of that ship,
            12 multiplies the production of all ships,
            13 adds to the PPI bonus.
         */
        public enum c_stage { earth, system, sector, galaxy, numStages };
        /// <summary>
        /// One growth event: the stage it belongs to, name, type (0 to 11 a ship id, 12 all ships,
        /// 13 the PPI bonus), amount (a multiplier, or percentage points for type 13), price,
        /// render feature key or null, and a note.
        /// </summary>
        public struct growthEvent
        {
            public c_stage stage;
            public string name;
            public int type;
            public float amount;
            public double cost;
            public string draw;
            public string note;
            public growthEvent(c_stage _stage, string _name, int _type, float _amount, double _cost, string _draw, string _note)
            {
                stage = _stage;
                name = _name;
                type = _type;
                amount = _amount;
                cost = _cost;
				draw = _draw;
                note = _note;
            }
        }
        /// <summary>
        /// Top of the purchase area; ship, amount and event buttons all start their columns here.
        /// It is derived from the viewport and banner height in the constructor.
        /// </summary>
        int m_purchaseButtonY;
        /// <summary>
        /// Top of the row of view buttons, just above the purchase area; every stage map is centred
        /// between the stat bands and this line.
        /// </summary>
        int m_viewButtonY;

        /// <summary>
        /// Builds the four view buttons and the root control group that the later build methods add
        /// to, so it must run before them.
        /// </summary>
        void buildViewControls()
        {
            // Geometry
            int buttonWidth = (int)(Eng.m_viewportWidth * 0.2f);
            // Button height is 110% of the large font height so the bold label fits.
            int ph = (int)(m_largeFont.fontHeight * 1.1f);
            // The gap is a fifth of a button width: four buttons at 20% plus five gaps at 4% of
            // the viewport add up to exactly the full width.
            int space = (int)(buttonWidth * 0.2f);
            int x = space;
            int y = m_viewButtonY;

            m_viewControls = new CntlGroup();
            m_viewButtons = new CntlButton[4];
            string[] c_viewText = new string[] { "Ships", "Capitals", "Events", "Bonus" };
            // Creates the buttons left to right; this order fixes the indexes other methods use,
            // with the Bonus button at index 3.
            for (int t = 0; t < 4; t++)
            {
                CntlButton bn;
                // Only the first three call viewAction; the Bonus button calls getBonus instead,
                // so pressing it never changes m_viewId.
                if (t < 3)
                    bn = new CntlButton(viewAction, x, y, buttonWidth, ph, Col4.Null, Col4.White, Col4.White);
                else
                    bn = new CntlButton(getBonus, x, y, buttonWidth, ph, Col4.Null, Col4.White, Col4.White);
                bn.setText(Col4.White, Col4.Black, Font.m_LargeButtonText, c_viewText[t]);
                // viewAction reads this id to pick the view, so it must match the case labels
                // there.
                bn.m_id = t;
                m_viewControls.addControl(bn);
                m_viewButtons[t] = bn;
                x += buttonWidth + space;
            }
        }
        /// <summary>
        /// Switches views: the pressed button is shown filled and disabled, the others plain and
        /// enabled, then the ship and event groups are shown or hidden for the chosen view.
        /// </summary>
        void viewAction(CntlButton bn)
        {
            m_viewId = bn.m_id;
            // Inverted colours mark the current view; disabling it keeps a second press on the
            // same view from firing again.
            for (int t = 0; t < m_viewButtons.Length; t++)
            {
                if (m_viewButtons[t].m_id == m_viewId)
                {
                    m_viewButtons[t].m_fillCol = Col4.White;
                    m_viewButtons[t].m_textCol = Col4.Black;
                    m_viewButtons[t].m_hiliteTextCol = Col4.White;
                    m_viewButtons[t].m_enabled = false;
                }
                else
                {
                    m_viewButtons[t].m_fillCol = Col4.Null;
                    m_viewButtons[t].m_textCol = Col4.White;
                    m_viewButtons[t].m_hiliteTextCol = Col4.Black;
                    m_viewButtons[t].m_enabled = true;
                }
            }
            // Only ids 0 to 2 are handled here, since the Bonus button is wired to getBonus.
            switch (m_viewId)
            {
                case 0: // Ships
                    m_shipControls.m_visible = true;
                    m_shipPages[0].m_visible = true;
                    m_shipPages[1].m_visible = false;
                    m_eventControls.m_visible = false;
                    break;
                case 1: // Capitals
                    m_shipControls.m_visible = true;
                    m_shipPages[0].m_visible = false;
                    m_shipPages[1].m_visible = true;
                    m_eventControls.m_visible = false;
                    break;
                // The event view hides the whole ship group and leaves the page flags alone;
                // choosing Ships or Capitals later sets both page flags again.
                case 2: // Events
                    m_shipControls.m_visible = false;
                    m_eventControls.m_visible = true;
                    break;
            }
        }
        /// <summary>
        /// Only asks the platform to show an interstitial ad; nothing in this handler changes the
        /// game state.
        /// </summary>
        void getBonus(CntlButton bn)
        {
            Platform.OpSys.ShowInterstitialAd();
        }
        /// <summary>
        /// Builds the amount column, the level toggle and one ship button per c_shipTable row,
        /// inside a ship group nested in the root group; it needs buildViewControls and the ship
        /// textures to exist first.
        /// </summary>
        void buildShipButtons()
        {
            int x, y, buttonWidth, buttonHeight, space;
            CntlButton cb;

            // Ship buttons 
            m_shipControls = new CntlGroup();
            // Nesting in m_viewControls lets the ship group render and receive clicks through the
            // root group.
            m_viewControls.addControl(m_shipControls);
            m_shipPages = new CntlGroup[2];
            // Page 0 holds ships 0 to 5 for the Ships view and page 1 holds ships 6 to 11 for the
            // Capitals view.
            for (int t = 0; t < 2; t++)
            {
                m_shipPages[t] = new CntlGroup();
                m_shipControls.addControl(m_shipPages[t]);
            }
            // The amount buttons stack down the left edge, each a button height plus an eighth of
            // it below the last.
            m_buyAmountButtons = new CntlButton[3];
            x = c_xIndent;
            y = m_purchaseButtonY;
            buttonWidth = (int)(Eng.m_viewportWidth * 0.18f);
            buttonHeight = (int)(m_largeFont.fontHeight * 1.1f);
            space = buttonHeight / 8;
            // The "1" button starts filled white to match the default single purchase; its m_id is
            // the quantity buyAmount stores.
            cb = new CntlButton(buyAmount, x, y, buttonWidth, buttonHeight, Col4.White, Col4.White, Col4.White);
            cb.setText(Col4.Black, Col4.Black, Font.m_LargeButtonText, "1");
            cb.m_id = 1;
            m_shipControls.addControl(cb);
            m_buyAmountButtons[0] = cb;
            m_buyOneButton = cb;
            y += buttonHeight + space;
            cb = new CntlButton(buyAmount, x, y, buttonWidth, buttonHeight, Col4.Null, Col4.White, Col4.White);
            cb.setText(Col4.White, Col4.Black, Font.m_LargeButtonText, "10");
            cb.m_id = 10;
            m_shipControls.addControl(cb);
            m_buyAmountButtons[1] = cb;
            y += buttonHeight + space;
            cb = new CntlButton(buyAmount, x, y, buttonWidth, buttonHeight, Col4.Null, Col4.White, Col4.White);
            cb.setText(Col4.White, Col4.Black, Font.m_LargeButtonText, "100");
            cb.m_id = 100;
            m_shipControls.addControl(cb);
            m_buyAmountButtons[2] = cb;
            y += buttonHeight + space;
            // The level toggle has no id; viewToggle swaps its text between "Lvl" and "$ / s".
            cb = new CntlButton(viewToggle, x, y, buttonWidth, buttonHeight, Col4.Null, Col4.White, Col4.White);
            cb.setText(Col4.White, Col4.Black, Font.m_SmallButtonText, "Lvl");
            m_shipControls.addControl(cb);

            // Ship buttons start at 20% of the width, to the right of the amount column.
            x = (int)(Eng.m_viewportWidth * 0.2f);
            y = m_purchaseButtonY;
            // Square icons as tall as one medium plus two small lines, matching the three text
            // lines drawn beside them.
            buttonWidth = m_medFont.fontHeight + m_smallFont.fontHeight * 2;
            buttonHeight = buttonWidth;
            space = buttonHeight / 16;

            m_shipButtons = new CntlButton[c_shipTable.Length];
            for (int t = 0; t < c_shipTable.Length; t++)
            {
                CntlButton bn = new CntlButton(buyShip, x, y, buttonWidth, buttonHeight, Col4.Null, Col4.White, Col4.White);
                bn.m_id = t; // ship ID
                bn.setTexture(m_shipImg[t]);
                // The three labels sit right of the icon; updateShipButtonText fills them in this
                // order with name, count and level, then cost, then rate or next level.
                bn.addText("--", m_smallFont, Col4.White, Col4.White, buttonWidth + c_xIndent, c_yIndent, TextAlign.left);
                bn.addText("--", m_smallFont, Col4.White, Col4.White, buttonWidth + c_xIndent, c_yIndent + m_smallFont.fontHeight, TextAlign.left);
                bn.addText("--", m_smallFont, Col4.White, Col4.White, buttonWidth + c_xIndent, c_yIndent + 2 * m_smallFont.fontHeight, TextAlign.left);
                m_shipButtons[t] = bn;
                // Integer division assigns ships 0 to 5 to page 0 and ships 6 to 11 to page 1.
                m_shipPages[t / 6].addControl(bn);

                // After every third ship the next one starts a new column at the top: after ship 2
                // x moves 40% to the second column, after ship 5 it returns to 20% for page 1, and
                // after ship 8 it moves to 60% again.
                if ((t + 1) % 3 == 0)
                {
                    if (t + 1 == 6)
                        x = (int)(Eng.m_viewportWidth * 0.2f);
                    else
                        x += (int)(Eng.m_viewportWidth * 0.4f);
                    y = m_purchaseButtonY;
                }
                else
                    y += buttonHeight + space;
            }
        }
        /// <summary>
        /// Builds the six event slots, then the PPI and settings buttons, adding all of them to the
        /// root group.
        /// </summary>
        void buildEventButtons()
        {
            m_eventControls = new CntlGroup();
            m_viewControls.addControl(m_eventControls);
            m_eventButtons = new CntlButton[c_numEventButtons];
            int x = (int)(Eng.m_viewportWidth * 0.025f);
            int y = m_purchaseButtonY;
            // Each slot is 30% wide and columns are 32.5% apart from a 2.5% margin, so the columns
            // start at 2.5%, 35% and 67.5% and the third ends at 97.5% of the width.
            int buttonWidth = (int)(Eng.m_viewportWidth * 0.3f);
            int space = 8;
            for (int t = 0; t < c_numEventButtons; t++)
            {
                // An id of -1 marks an empty slot until updateEventButtonText assigns an event;
                // colorButtons keeps such slots greyed and disabled.
                CntlButton bn = new CntlButton(purchaseEventButtonResponse, x, y, buttonWidth, c_eventButtonHeight, Col4.Null, Col4.White, Col4.White);
                bn.m_id = -1; // event index
                // Four labels: the name in medium type, the cost, the effect, and a right-aligned
                // marker that updateEventButtonText sets to "!" for events that change the map.
                bn.addText("--", m_medFont, Col4.White, Col4.Black, c_xIndent, c_yIndent, TextAlign.left);
                bn.addText("--", m_smallFont, Col4.White, Col4.Black, c_xIndent, c_yIndent + m_medFont.fontHeight, TextAlign.left);
                bn.addText("--", m_smallFont, Col4.White, Col4.Black, c_xIndent, c_yIndent + m_medFont.fontHeight + m_smallFont.fontHeight, TextAlign.left);
                bn.addText("--", m_medFont, Col4.White, Col4.Black, buttonWidth - c_xIndent * 2, c_yIndent + m_smallFont.fontHeight * 2, TextAlign.right);
                m_eventControls.addControl(bn);
                m_eventButtons[t] = bn;
                // Two slots per column: slots 0 and 1 in the first column, 2 and 3 in the second,
                // 4 and 5 in the third, so slot 2 is the top of the middle column.
                if ((t + 1) % 2 == 0)
                {
                    x += (int)(Eng.m_viewportWidth * 0.325f);
                    y = m_purchaseButtonY;
                }
                else
                    y += c_eventButtonHeight + space;
            }

            // Post physical button
            int w = (c_statHeight - c_yIndent * 2);
            // A square button at the right end of the second stat band, sized to the band height
            // less the indents; pressing it opens the ascension panel.
            m_ppiButton = new CntlButton(goPostPhysical, Eng.m_viewportWidth - w - 6, (c_statHeight + c_yIndent), w, w, Col4.Null, Col4.White, Col4.White);
            m_ppiButton.setTexture(Eng.m_renderMgr.m_textureMgr.get("gacl/images/ui/post_physical.png"), Eng.m_renderMgr.m_textureMgr.get("gacl/images/ui/post_physical_h.png"));
            m_viewControls.addControl(m_ppiButton);

            // Settings button
            int h = c_statHeight - c_yIndent * 2;
            // The same square size, placed in the top-left corner of the first stat band.
            m_settingsButton = new CntlButton(openSettings, c_xIndent, c_yIndent, h, h, Col4.Null, Col4.White, Col4.White);
            m_settingsButton.setTexture(Eng.m_renderMgr.m_textureMgr.get("gacl/images/ui/Settings_button.png"), Eng.m_renderMgr.m_textureMgr.get("gacl/images/ui/Settings_button_h.png"));
            m_viewControls.addControl(m_settingsButton);
        }
        /// <summary>
        /// The panel box is computed the same way as in renderPostPhysical, so the two buttons land
        /// in the bottom-right corner of the drawn panel; a change to one must be made to both.
        /// </summary>
        void buildPostPhysicalButtons()
        {
            m_ppButtons = new CntlGroup();
            float box_w, box_h;
            box_w = Eng.m_viewportWidth * 0.8f;
            box_h = m_smallFont.fontHeight * 17;
            float box_l = Eng.m_viewportWidth * 0.1f;
            float box_t = c_statHeight* 3;
            float pb_width = m_medFont.fontHeight * 4;
            float pb_height = m_medFont.fontHeight *1.5f;
            float pb_x = box_l + box_w - pb_width - c_yIndent;
            // Ascend sits 2.2 button heights above the panel bottom and Cancel 1.1 heights below
            // it, leaving a small margin under Cancel.
            float pb_y = box_t + box_h - pb_height * 2.2f;
            CntlButton cb;
           
            // Ascend resets the game while adding the pending PPI; Cancel only closes the panel.
            cb = new CntlButton(ascendResponse, pb_x, pb_y, pb_width, pb_height, Col4.Null, Col4.White, Col4.White);
            cb.setText(Col4.White, Col4.Black, m_medFont, "Ascend");
            m_ppButtons.addControl(cb);
            pb_y += pb_height * 1.1f;
            cb = new CntlButton(ascendCancelResponse, pb_x, pb_y, pb_width, pb_height, Col4.Null, Col4.White, Col4.White);
            cb.setText(Col4.White, Col4.Black, m_medFont, "Cancel");
            m_ppButtons.addControl(cb);

        }
        /// <summary>
        /// Uses the same left edge and top as renderSettings so these buttons fall inside the drawn
        /// settings panel.
        /// </summary>
        void buildSettingButtons()
        {
            m_settingButtons = new CntlGroup();
            CntlButton cb;
            float box_w;
            box_w = Eng.m_viewportWidth * 0.8f;
            float box_l = Eng.m_viewportWidth * 0.1f;
            float box_t = c_statHeight * 3;
            float pb_width = m_medFont.fontHeight * 3.5f;
            float pb_height = m_medFont.fontHeight * 1.5f;
            float pb_x = box_l + m_smallFont.fontHeight * 0.5f;
            float pb_y = box_t + m_smallFont.fontHeight * 3;
            // Hard reset wipes the whole game, PPI included, then saves at once.
            cb = new CntlButton(hardResetAction, pb_x, pb_y, pb_width, pb_height, Col4.Null, Col4.Null, Col4.White);
            cb.setText(Col4.White, Col4.Black, m_medFont, "Hard reset");
            // The explanation is drawn to the right of the button, starting at 110% of its width.
            cb.addText("Hard reset completely resets your game", m_medFont, Col4.White, Col4.White, pb_width * 1.1f, (float)m_medFont.fontHeight * 0.25f, TextAlign.left);
            m_settingButtons.addControl(cb);
            pb_y += pb_height * 1.25f;

            // A square logo button as wide as the hard-reset button; its handler closes the panel
            // and opens a web page.
            cb = new CntlButton(dalreVan, pb_x, pb_y, pb_width, pb_width, Col4.White, Col4.Null, Col4.Null);
            cb.setTexture(m_logo);
            cb.addText("Visit ElteLor.com", m_medFont, Col4.White, Col4.White, pb_width * 1.1f, (pb_width - m_medFont.fontHeight) * 0.5f, TextAlign.left);
            m_settingButtons.addControl(cb);
            pb_y += pb_width * 1.25f;

            // Exit is centred horizontally in the panel, below the logo button.
            pb_x = box_l + box_w / 2 - pb_width / 2;
            cb = new CntlButton(exitSettings, pb_x, pb_y, pb_width, pb_height, Col4.Null, Col4.Null, Col4.White);
            cb.setText(Col4.White, Col4.Black, m_medFont, "Exit");
            m_settingButtons.addControl(cb);
        }

        /// <summary>
        /// Buys m_buyAmount ships of the type stored in the button id, all or nothing: if the
        /// summed price exceeds current money nothing happens.
        /// </summary>
        void buyShip(CntlButton bn)
        {
			double cost = calculateCost(bn.m_id);
            if (m_curMoney >= cost)
            {
                m_curMoney -= cost;
                // The count grows by the whole batch; calculateDPS then picks up any level
                // thresholds the batch crossed.
                m_shipCounts[bn.m_id] += m_buyAmount;
                calculateDPS(bn.m_id);
                // A ship's price depends only on its own count, so only this ship needs re-pricing
                // and the others keep their costs.
                m_shipCost[bn.m_id] = calculateCost(bn.m_id);

                // Update this and all other buttons
                updateShipButtonText(bn.m_id);
                // Saving on every purchase also restarts the autosave countdown.
                saveToLocalStorage();
            }
        }
        /// <summary>
        /// Records the quantity from the button id, restyles the three amount buttons and re-prices
        /// every ship, since the batch price depends on the quantity; reset also calls it to return
        /// to buy-one mode.
        /// </summary>
        void buyAmount(CntlButton bn)
        {
            m_buyAmount = bn.m_id;
            for (int t = 0; t < m_buyAmountButtons.Length; t++)
            {
                if (m_buyAmountButtons[t].m_id == m_buyAmount)
                {
                    m_buyAmountButtons[t].m_fillCol = Col4.White;
                    m_buyAmountButtons[t].m_textCol = Col4.Black;
                    m_buyAmountButtons[t].m_hiliteTextCol = Col4.White;
                    m_buyAmountButtons[t].m_enabled = false;
                }
                else
                {
                    m_buyAmountButtons[t].m_fillCol = Col4.Null;
                    m_buyAmountButtons[t].m_textCol = Col4.White;
                    m_buyAmountButtons[t].m_hiliteTextCol = Col4.Black;
                    m_buyAmountButtons[t].m_enabled = true;
                }
            }
            // Prices change for every ship at once, so all button texts are refreshed too.
            for (int t = 0; t < c_shipTable.Length; t++)
            {
                m_shipCost[t] = calculateCost(t);
                updateShipButtonText(t);
            }
        }
        /// <summary>
        /// Flips the third line of every ship button; the toggle's own label names what the line
        /// will show after the next press.
        /// </summary>
        void viewToggle(CntlButton bn)
        {
            m_showLevel = !m_showLevel;
            if (m_showLevel)
                bn.m_text = "$ / s";
            else
                bn.m_text = "Lvl";
            for (int t = 0; t < c_shipTable.Length; t++)
            {
                updateShipButtonText(t);
            }
        }
        /// <summary>
        /// Buys the event in the pressed slot when current money is strictly more than its price,
        /// then records it, applies its effects and refreshes the stage and the slots.
        /// </summary>
        void purchaseEventButtonResponse(CntlButton bn)
        {
            if (m_curMoney > c_eventTable[bn.m_id].cost)
            {
                m_curMoney -= c_eventTable[bn.m_id].cost;
                m_eventPurchased[bn.m_id] = true;
                c_stage stage = c_eventTable[bn.m_id].stage;
                // The per-stage count feeds the stage line in renderTitle.
                m_numPurchasedEvents[(int)(stage)]++;
                m_totalEventsPurchased++;

				// May have to re-draw the galaxy or the solar system, do that next frame
                string draw = c_eventTable[bn.m_id].draw;
                // Events with a draw key switch on a map feature that the render methods test
                // every frame.
                if (draw != null)
                {
                    m_renderFeature.Add(draw);
                }

				// The event may affect any ship, so recalculate all of them
                for (int t = 0; t < c_shipTable.Length; t++)
                {
                    // A type-12 or type-13 event affects every ship and a ship event can target
                    // any id, so each ship's rate, cost and text is rebuilt.
                    calculateDPS(t);
                    m_shipCost[t] = calculateCost(t);
                    updateShipButtonText(t);
                }

                // Update the current stage
                for (int t = 0; t < c_eventTable.Length; t++)
                {
                    // Events are grouped by stage, so the first unbought one marks the stage in
                    // progress and buying a stage's last event moves to the next stage. If every
                    // event is bought, no match is found and the stage stays as it was.
                    if (m_eventPurchased[t] == false)
                    {
                        m_curStage = c_eventTable[t].stage;
                        break;
                    }
                }

                // Slots are refilled after the stage is known, so a stage change shows the next
                // stage's events straight away.
                updateEventButtonText();
                saveToLocalStorage();
            }
        }
        /// <summary>
        /// Opens the ascension panel; from now on mouse input goes only to its buttons until Ascend
        /// or Cancel is pressed.
        /// </summary>
        void goPostPhysical(CntlButton but)
        {
            m_ppChoice = true;
        }
        /// <summary>
        /// Opens the settings panel with the same input capture.
        /// </summary>
        void openSettings(CntlButton but)
        {
            m_settingMode = true;
        }
        /// <summary>
        /// Ascending when m_newPpi is 0 still resets ships, money and events while leaving m_ppi
        /// unchanged; the new state reaches storage at the next autosave or purchase.
        /// </summary>
        void ascendResponse(CntlButton but)
        {
            reset(false);
            m_ppChoice = false;
        }
        void ascendCancelResponse(CntlButton but)
        {
            m_ppChoice = false;
        }
        /// <summary>
        /// Wipes everything, including PPI and play time, and saves straight away so a restart
        /// cannot bring back the old game.
        /// </summary>
        void hardResetAction(CntlButton but)
        {
            reset(true);
            saveToLocalStorage();
            m_settingMode = false;
        }
        void toggleSound(CntlButton but)
        {
            m_settingMode = false;
        }
        /// <summary>
        /// Closes the settings panel and asks the platform to open a web page.
        /// </summary>
        void dalreVan(CntlButton but)
        {
            m_settingMode = false;
            Platform.OpSys.OpenWebPage("www.DalraRo.com");
        }
        void exitSettings(CntlButton but)
        {
            m_settingMode = false;
        }

        /// <summary>
        /// Draws the Earth stage: Earth with an orbiting Moon, plus extras for the nasa,
        /// moon_colony, moon_flag and earth_tele features, all animated from m_lastUpdateMS.
        /// </summary>
        void renderEarth()
        {
            // Both sizes become the smaller of the viewport width and the band between the stat
            // bands and the view buttons: a width of 720 with a 600 band gives 600 for both.
            float squareSize = Eng.m_viewportWidth;
            float squareSize2 = m_viewButtonY - c_statHeight * 2;
            if (squareSize < squareSize2)
                squareSize2 = squareSize;
            else if (squareSize2 < squareSize)
                squareSize = squareSize2;

            float cx = Eng.m_viewportWidth / 2; // centre of earth
            // Midpoint of that band, (2 * c_statHeight + m_viewButtonY) / 2: with a stat height of
            // 50 and view buttons at 800 it is 450, halfway between 100 and 800.
            float cy = c_statHeight + (m_viewButtonY) / 2;

            float imageSize = squareSize * 0.2f;

            // Shapes are queued until renderColorList; the textures come after that call, so Earth
            // and Moon are drawn over the orbit lines.
            Eng.m_renderMgr.m_hud.startColorDraw(hudDrawEnum.triangle); // For path
            if (m_renderFeature.Contains("nasa"))
            {
                // Three grey rings start at Earth's edge and grow by nsz over 2 seconds, a third
                // of a period apart; at 1000 ms they are 0.5, 0.83 and 0.17 of the way out.
                float nsz = squareSize2 * 0.15f;
                float nr = (float)(m_lastUpdateMS % 2000) / 2000 * nsz + imageSize / 2;
                float nr2 = (float)((m_lastUpdateMS + 666) % 2000) / 2000 * nsz + imageSize / 2;
                float nr3 = (float)((m_lastUpdateMS + 1333) % 2000) / 2000 * nsz + imageSize / 2;
                Eng.m_renderMgr.m_hud.addDrawCircle(cx, cy, nr, Col4.Gray, 2, 64);
                Eng.m_renderMgr.m_hud.addDrawCircle(cx, cy, nr2, Col4.Gray, 2, 64);
                Eng.m_renderMgr.m_hud.addDrawCircle(cx, cy, nr3, Col4.Gray, 2, 64);
            }

            float mr = squareSize2 * 0.35f; // "radius" of moon orbit
            Eng.m_renderMgr.m_hud.addDrawCircle(cx, cy, mr, Col4.White, 4, 64);
            // One full turn per c_moonOrbitMS: at 3750 ms of a 15000 ms orbit theta is a quarter
            // turn.
            float theta = ((float)(m_lastUpdateMS % c_moonOrbitMS)) / (float)c_moonOrbitMS * mut.PI * 2;
            // The cosine and sine serve as the rotation basis for the moon extras below.
            float cosTheta = mut.cos(theta);
            float sinTheta = mut.sin(theta);

            float mcx = cosTheta * mr + cx;
            float mcy = sinTheta * mr + cy;

            // The Moon radius is 3% of the band height, so the Moon texture is drawn 6% across.
            float mmr = squareSize2 * 0.03f; // radius of moon
            if (m_renderFeature.Contains("moon_colony"))
            {
                // The dome sits just off the Moon on the side facing away from Earth, along the
                // same (cos, sin) direction as the orbit.
                float gx = mcx + cosTheta * mmr * 0.9f;
                float gy = mcy + sinTheta * mmr * 0.9f;
                Eng.m_renderMgr.m_hud.addDrawCircle(gx, gy, mmr / 2, Col4.White, 2, 8);
                // A thin spike from the Moon centre pointing outward to twice the Moon radius, its
                // base a quarter radius to either side, across the orbit direction.
                Eng.m_renderMgr.m_hud.addFilledPoly(new float[,] { { mcx + cosTheta * mmr * 2, mcy + sinTheta * mmr * 2 }, { mcx + sinTheta * mmr * 0.25f, mcy - cosTheta * mmr * 0.25f }, { mcx - sinTheta * mmr * 0.25f, mcy + cosTheta * mmr * 0.25f } }, Col4.White);
                float lgx1 = mcx + cosTheta * mmr * 2;
                float lgy1 = mcy + sinTheta * mmr * 2;
                // Two pulses at the spike tip, each growing to one Moon radius once per second,
                // half a second apart.
                float rr1 = (float)(m_lastUpdateMS % 1000) / 1000 * mmr;
                float rr2 = (float)((m_lastUpdateMS + 500) % 1000) / 1000 * mmr;
                Eng.m_renderMgr.m_hud.addDrawCircle(lgx1, lgy1, rr1, Col4.White, 1, 16);
                Eng.m_renderMgr.m_hud.addDrawCircle(lgx1, lgy1, rr2, Col4.White, 1, 16);
            }
            if (m_renderFeature.Contains("moon_flag"))
            {
                // The flag is turned 0.65 of a half turn past the orbit angle, so it keeps a fixed
                // place on the Moon as the Moon orbits.
                float fttheta = theta + mut.PI * (0.25f + 0.4f);
                float csf = mut.cos(fttheta);
                float snf = mut.sin(fttheta);
                // The pole in local coordinates, 0.1 radius wide and 2 radii long; trans rotates
                // it by the flag angle and moves it to the Moon centre.
                Eng.m_renderMgr.m_hud.addFilledPoly(trans(new float[,] { { +0.05f * mmr, +0 }, { +0.05f * mmr, +2 * mmr }, { -0.05f * mmr, +2 * mmr }, { -0.05f * mmr, +0 } }, mcx, mcy, csf, snf), Col4.White);
                // The cloth covers the top quarter of the pole and extends 0.65 radius toward
                // local negative x.
                Eng.m_renderMgr.m_hud.addFilledPoly(trans(new float[,] { { +0.05f * mmr, +1.5f * mmr }, { +0.05f * mmr, +2 * mmr }, { -0.65f * mmr, +2 * mmr }, { -0.65f * mmr, +1.5f * mmr } }, mcx, mcy, csf, snf), Col4.White);
            }
            Eng.m_renderMgr.m_hud.renderColorList();

            Eng.m_renderMgr.m_hud.immDrawTexture(anchorEnum.center, cx, cy, imageSize, imageSize, Col4.White, m_earth);
            // Rotating the Moon texture by theta keeps the same face toward Earth.
            Eng.m_renderMgr.m_hud.immDrawTexture(anchorEnum.center, mcx, mcy, theta, mmr * 2, mmr * 2, Col4.White, m_moon);
            if (m_renderFeature.Contains("earth_tele"))
            {
                // Adding 1.25 turns to the Moon phase puts the telescope a quarter turn ahead of
                // the Moon on an orbit of half the radius, with the same period.
                float thet = ((float)(m_lastUpdateMS % c_moonOrbitMS) / (float)c_moonOrbitMS + 1.25f) * mut.PI * 2;
                float telr = mr * 0.5f;
                float tx = mut.cos(thet) * telr + cx;
                float ty = mut.sin(thet) * telr + cy;
                float bth = mmr * 1.5f;
                // Turned a quarter turn beyond its orbit angle so it lies along its path.
                Eng.m_renderMgr.m_hud.immDrawTexture(anchorEnum.center, tx, ty, thet + mut.PI / 2, bth, bth, Col4.White, m_telescope);
            }
        }
        /// <summary>
        /// X part of a 2D rotation by the angle whose cosine is cv and sine sv, followed by a move
        /// to ox; with cv 0 and sv 1, local (1, 0) maps to x = ox.
        /// </summary>
        float transX(float ox, float cv, float sv, float lx, float ly)
        {
            return ox + lx * cv - ly * sv;
        }
        /// <summary>
        /// Y part of the same rotation; with cv 0 and sv 1, local (1, 0) maps to y = oy + 1.
        /// </summary>
        float transY(float oy, float cv, float sv, float lx, float ly)
        {
            return oy + ly * cv + lx * sv;
        }
        /// <summary>
        /// Rotates and moves every (x, y) row of the array in place and returns the same array;
        /// both coordinates are read before either is written, so no row is half-transformed.
        /// </summary>
        float[,] trans(float[,] ar, float ox, float oy, float cv, float sv)
        {
            for (int t = 0; t < ar.GetLength(0); t++)
            {
                float x = ar[t, 0];
                float y = ar[t, 1];
                ar[t, 0] = transX(ox, cv, sv, x, y);
                ar[t, 1] = transY(oy, cv, sv, x, y);
            }
            return ar;
        }
        /// <summary>
        /// Draws the galaxy stage: the galaxy image, the covered core, twelve wedge regions that
        /// reveal labels as events are bought, and the end-game effects.
        /// </summary>
        void renderGalaxy()
        {
            float squareSize = Eng.m_viewportWidth;
            float squareSize2 = m_viewButtonY - c_statHeight * 2;
            if (squareSize < squareSize2)
                squareSize2 = squareSize;
            else if (squareSize2 < squareSize)
                squareSize = squareSize2;

            float cx = Eng.m_viewportWidth / 2; // centre of galaxy
            float cy = c_statHeight + (m_viewButtonY) / 2;
            // Half-transparent grey that covers regions not yet reached.
            Col4 al = new Col4(0.5f, 0.5f, 0.5f, 0.5f);
            // Callout thickness, 1% of the square.
            float xe = squareSize * 0.01f;
            float w = squareSize;
            // The image is as wide as the square, its height scaled by the texture's aspect ratio.
            Eng.m_renderMgr.m_hud.immDrawTexture(anchorEnum.center, cx, cy, w, w * m_galaxy.m_height / m_galaxy.m_width, Col4.White, m_galaxy);
            Eng.m_renderMgr.m_hud.startColorDraw(hudDrawEnum.triangle);
            // br is half the image width; the core radius ir is 15% of it.
            float br = w / 2; // "box" radius
            float ir = br * 0.15f; // "inner" radius
            float lineSize = w * 0.003f;
            // The plain grey core is replaced by the animated barrier once core_barrier is bought.
            if (!m_renderFeature.Contains("core_barrier"))
            {
                Eng.m_renderMgr.m_hud.addFillCircle(cx, cy, ir, al, 16);
                Eng.m_renderMgr.m_hud.addDrawCircle(cx, cy, ir, Col4.White, lineSize, 32);
            }
            Eng.m_renderMgr.m_hud.renderColorList();

            // Are we at the end stage
            if (m_renderFeature.Contains("end_game"))
            {
                // Twelve shapes 30 degrees apart around the core, the whole set turning once every
                // 1.5 seconds.
                Eng.m_renderMgr.m_hud.startColorDraw(hudDrawEnum.triangle);
                for (int tt = 0; tt < 12; tt++)
                {
                    float ttheta = ((float)(m_lastUpdateMS % 1500) / 1500) * mut.PI * 2;
                    float stheta = (((float)tt) * mut.PI * 2) / 12;
                    stheta = stheta + ttheta;
                    Eng.m_renderMgr.m_hud.addDrawElongCircle(cx, cy, ir * 0.35f, Col4.White, lineSize, 32, stheta, 2);
                }
                Eng.m_renderMgr.m_hud.renderColorList();
                // The message appears only in the Events view, centred on slot 2, which
                // updateEventButtonText leaves hidden once every event is bought.
                if (m_viewId == 2)
                {
                    float xp = m_eventButtons[2].m_rect.x + m_eventButtons[2].m_rect.w / 2;
                    float yp = m_eventButtons[2].m_rect.y + (float)m_medFont.fontHeight * 0.5f;
                    Eng.m_renderMgr.m_textMgr.drawText(TextAlign.center, (int)xp, yp, m_medFont, Col4.White, "Congratulations");
                    yp += m_medFont.fontHeight;
                    Eng.m_renderMgr.m_textMgr.drawText(TextAlign.center, (int)xp, yp, m_medFont, Col4.White, "Your empire spans the entire galaxy!");
                    yp += m_medFont.fontHeight;
                    Eng.m_renderMgr.m_textMgr.drawText(TextAlign.center, (int)xp, yp, m_medFont, Col4.White, "Now onto the local group...");
                    yp += m_medFont.fontHeight * 2;
                    Eng.m_renderMgr.m_textMgr.drawText(TextAlign.center, (int)xp, yp, m_medFont, Col4.White, "Thanks for playing!");
                    yp += m_medFont.fontHeight;
                    Eng.m_renderMgr.m_textMgr.drawText(TextAlign.center, (int)xp, yp, m_medFont, Col4.White, "I hope you enjoyed it!");
                    yp += m_medFont.fontHeight;
                    Eng.m_renderMgr.m_textMgr.drawText(TextAlign.center, (int)xp, yp, m_medFont, Col4.White, "DalraRo");
                    yp += m_medFont.fontHeight;
                }
            }

            // A thick ring with six black gaps just inside it turning one way and six just outside
            // turning the other, once every 5 seconds; each gap spans 75% of a 60-degree sector.
            if (m_renderFeature.Contains("core_barrier"))
            {
                Eng.m_renderMgr.m_hud.startColorDraw(hudDrawEnum.triangle);
                float sth = lineSize * 3;
                Eng.m_renderMgr.m_hud.addDrawCircle(cx, cy, ir, Col4.White, sth * 3, 32);
                float ttheta = ((float)(m_lastUpdateMS % 5000)) / 5000 * mut.PI * 2;
                for (int tt = 0; tt < 6; tt++)
                {
                    float stheta = ttheta + (((float)tt) * mut.PI * 2) / 6;
                    float ettheta = stheta + (mut.PI * 2) / 6 * 0.75f;
                    Eng.m_renderMgr.m_hud.addDrawCircle(cx, cy, ir - sth * 0.75f, Col4.Black, sth, 32, stheta, ettheta);
                    float rtheta = -ttheta + (((float)tt) * mut.PI * 2) / 6;
                    float rettheta = rtheta + (mut.PI * 2) / 6 * 0.75f;
                    Eng.m_renderMgr.m_hud.addDrawCircle(cx, cy, ir + sth * 0.75f, Col4.Black, sth, 32, rtheta, rettheta);
                }
                Eng.m_renderMgr.m_hud.renderColorList();
            }

            // Two rings of six wedges: a = 0 runs from 0.2 to 0.5 of br, a = 1 from 0.55 to 0.85.
            for (int a = 0; a < 2; a++)
            {
                float ri = (0.2f + a * 0.35f) * br;
                float ro = (0.5f + a * 0.35f) * br;
                for (int t = 0; t < 6; t++)
                {
                    // Each wedge is trimmed by 1/64 turn at both ends, leaving thin gaps between
                    // neighbours.
                    float sa = t * mut.PI * 2 / 6;
                    sa += mut.PI * 2 / 64;
                    float ea = (t + 1) * mut.PI * 2 / 6;
                    ea -= mut.PI * 2 / 64;
                    Col4 c4 = new Col4(0.5f, 0.5f, 0.5f, 0.5f);
                    // t + a * 6 numbers regions 0 to 5 on the inner ring and 6 to 11 on the outer;
                    // each case covers its wedge in grey until its feature is bought, then writes
                    // the region's label near it instead.
                    switch (t + a * 6)
                    {
                        case 0:
                            if (!m_renderFeature.Contains("ukrath_stalemate"))
                            {
                                Eng.m_renderMgr.m_hud.startColorDraw(hudDrawEnum.triangle);
                                Eng.m_renderMgr.m_hud.addFillWedge(cx, cy, ri, ro, sa, ea, c4, 16);
                                Eng.m_renderMgr.m_hud.renderColorList();
                            }
                            else
                            {
                                Eng.m_renderMgr.m_textMgr.drawText(TextAlign.center, cx + br * 0.3f, cy + br * 0.15f, m_smallFont, Col4.White, "U'Krath");
                                Eng.m_renderMgr.m_textMgr.drawText(TextAlign.center, cx + br * 0.3f, cy + br * 0.15f + m_smallFont.fontHeight, m_smallFont, Col4.White, "Stalemate");
                            }
                            break;
                        case 1:
                            if (!m_renderFeature.Contains("drosun_estate"))
                            {
                                Eng.m_renderMgr.m_hud.startColorDraw(hudDrawEnum.triangle);
                                Eng.m_renderMgr.m_hud.addFillWedge(cx, cy, ri, ro, sa, ea, c4, 16);
                                Eng.m_renderMgr.m_hud.renderColorList();
                            }
                            else
                            {
                                Eng.m_renderMgr.m_textMgr.drawText(TextAlign.center, cx, cy + br * 0.35f - m_smallFont.fontHeight, m_smallFont, Col4.White, "Drosun");
                                Eng.m_renderMgr.m_textMgr.drawText(TextAlign.center, cx, cy + br * 0.35f, m_smallFont, Col4.White, "Estates");
                            }
                            break;
                        case 2:
                            if (!m_renderFeature.Contains("purchase_region"))
                            {
                                Eng.m_renderMgr.m_hud.startColorDraw(hudDrawEnum.triangle);
                                Eng.m_renderMgr.m_hud.addFillWedge(cx, cy, ri, ro, sa, ea, c4, 16);
                                Eng.m_renderMgr.m_hud.renderColorList();
                            }
                            else
                            {
                                Eng.m_renderMgr.m_textMgr.drawText(TextAlign.center, cx - br * 0.3f, cy + br * 0.15f - m_smallFont.fontHeight, m_smallFont, Col4.White, "Region");
                                Eng.m_renderMgr.m_textMgr.drawText(TextAlign.center, cx - br * 0.3f, cy + br * 0.15f, m_smallFont, Col4.White, "purchased");
                            }
                            break;
                        case 3:
                            if (!m_renderFeature.Contains("reactivate_horum"))
                            {
                                Eng.m_renderMgr.m_hud.startColorDraw(hudDrawEnum.triangle);
                                Eng.m_renderMgr.m_hud.addFillWedge(cx, cy, ri, ro, sa, ea, c4, 16);
                                Eng.m_renderMgr.m_hud.renderColorList();
                            }
                            else
                            {
                                Eng.m_renderMgr.m_textMgr.drawText(TextAlign.center, cx - br * 0.3f, cy - br * 0.2f - m_smallFont.fontHeight, m_smallFont, Col4.White, "Reactivate");
                                Eng.m_renderMgr.m_textMgr.drawText(TextAlign.center, cx - br * 0.3f, cy - br * 0.2f, m_smallFont, Col4.White, "Horum");
                            }
                            break;
                        case 4:
                            if (!m_renderFeature.Contains("crash_collective"))
                            {
                                Eng.m_renderMgr.m_hud.startColorDraw(hudDrawEnum.triangle);
                                Eng.m_renderMgr.m_hud.addFillWedge(cx, cy, ri, ro, sa, ea, c4, 16);
                                Eng.m_renderMgr.m_hud.renderColorList();
                            }
                            else
                            {
                                Eng.m_renderMgr.m_textMgr.drawText(TextAlign.center, cx, cy - br * 0.40f - m_smallFont.fontHeight, m_smallFont, Col4.White, "Crash");
                                Eng.m_renderMgr.m_textMgr.drawText(TextAlign.center, cx, cy - br * 0.40f, m_smallFont, Col4.White, "Collective");
                            }
                            break;
                        case 5:
                            if (!m_renderFeature.Contains("purge_growth"))
                            {
                                Eng.m_renderMgr.m_hud.startColorDraw(hudDrawEnum.triangle);
                                Eng.m_renderMgr.m_hud.addFillWedge(cx, cy, ri, ro, sa, ea, c4, 16);
                                Eng.m_renderMgr.m_hud.renderColorList();
                            }
                            else
                            {
                                Eng.m_renderMgr.m_textMgr.drawText(TextAlign.center, cx + br * 0.3f, cy - br * 0.2f - m_smallFont.fontHeight, m_smallFont, Col4.White, "Purge");
                                Eng.m_renderMgr.m_textMgr.drawText(TextAlign.center, cx + br * 0.3f, cy - br * 0.2f, m_smallFont, Col4.White, "growth");

                                // Chirp things
                                Eng.m_renderMgr.m_hud.startColorDraw(hudDrawEnum.triangle);
                                for (int tt = 0; tt < 4; tt++)
                                {
                                    // New random positions each frame, so the four marks flicker
                                    // across the wedge.
                                    float snt = sa + (float)m_rand.NextDouble() * (ea - sa);
                                    float snr = ri + (float)m_rand.NextDouble() * (ro - ri);
                                    float sx = mut.cos(snt) * snr + cx;
                                    float sy = mut.sin(snt) * snr + cy;
                                    float bs = squareSize * 0.005f;
                                    float hs = bs * 0.25f;

                                    // Two thin bars crossing diagonally make each mark an X.
                                    Eng.m_renderMgr.m_hud.addFilledPoly(new float[,] { { sx - bs - hs, sy - bs + hs }, { sx - bs + hs, sy - bs - hs }, { sx + bs + hs, sy + bs - hs }, { sx + bs - hs, sy + bs + hs } }, Col4.White);
                                    Eng.m_renderMgr.m_hud.addFilledPoly(new float[,] { { sx + bs - hs, sy - bs - hs }, { sx + bs + hs, sy - bs + hs }, { sx - bs + hs, sy + bs + hs }, { sx - bs - hs, sy + bs - hs } }, Col4.White);
                                }
                                Eng.m_renderMgr.m_hud.renderColorList();
                            }
                            break;
                        case 6:
                            if (!m_renderFeature.Contains("brooth_war"))
                            {
                                Eng.m_renderMgr.m_hud.startColorDraw(hudDrawEnum.triangle);
                                Eng.m_renderMgr.m_hud.addFillWedge(cx, cy, ri, ro, sa, ea, c4, 16);
                                Eng.m_renderMgr.m_hud.renderColorList();
                            }
                            else
                            {
                                calloutLine(cx + br * 0.55f, cy + br * 0.5f, cx + br * 0.65f, cy + br * 0.7f, xe, true);
                                Eng.m_renderMgr.m_textMgr.drawText(TextAlign.left, cx + br * 0.675f, cy + br * 0.725f - m_smallFont.fontHeight, m_smallFont, Col4.White, "Brooth");
                                Eng.m_renderMgr.m_textMgr.drawText(TextAlign.left, cx + br * 0.675f, cy + br * 0.725f, m_smallFont, Col4.White, "War");
                            }

                            break;
                        case 7:
                            // Region 7 always shows the Earth callout; cascade_leap_drive lifts
                            // its cover, and stellar_manifold and first_contact add their marks
                            // whether or not the cover is still on.
                            if (!m_renderFeature.Contains("cascade_leap_drive"))
                            {

                                Eng.m_renderMgr.m_hud.startColorDraw(hudDrawEnum.triangle);
                                Eng.m_renderMgr.m_hud.addFillWedge(cx, cy, ri, ro, sa, ea, c4, 16);
                                Eng.m_renderMgr.m_hud.renderColorList();
                            }
                            calloutLine(cx - br * 0.2f, cy + br * 0.7f, cx - br * 0.1f, cy + br * 0.925f, xe, true);
                            Eng.m_renderMgr.m_textMgr.drawText(TextAlign.left, cx - br * 0.09f, cy + br * 0.925f - m_smallFont.fontHeight * 0.5f, m_smallFont, Col4.White, "Earth");
                            if (m_renderFeature.Contains("stellar_manifold"))
                            {
                                Eng.m_renderMgr.m_hud.startColorDraw(hudDrawEnum.triangle);
                                for (int tt = 0; tt < 3; tt++)
                                {
                                    // The same value for all three shapes, swinging between 0.2
                                    // and 0.5 over 2.5 seconds.
                                    float sts = mut.sin((m_lastUpdateMS % 2500) / 2500f * mut.PI * 2) * 0.15f + 0.35f;
                                    Eng.m_renderMgr.m_hud.addDrawElongCircle(cx - br * 0.05f, cy + br * 0.65f, squareSize * 0.02f, Col4.White, squareSize * 0.003f, 16, tt * mut.PI * 2 / 3, sts);
                                }
                                Eng.m_renderMgr.m_hud.renderColorList();
                            }
                            if (m_renderFeature.Contains("first_contact"))
                            {
                                calloutLine(cx + br * 0.25f, cy + br * 0.65f, cx + br * 0.35f, cy + br * 0.85f, xe, true);
                                Eng.m_renderMgr.m_textMgr.drawText(TextAlign.left, cx + br * 0.36f, cy + br * 0.875f - m_smallFont.fontHeight, m_smallFont, Col4.White, "First");
                                Eng.m_renderMgr.m_textMgr.drawText(TextAlign.left, cx + br * 0.36f, cy + br * 0.875f, m_smallFont, Col4.White, "Contact");
                            }
                            break;
                        case 8:
                            if (!m_renderFeature.Contains("defeat_empire"))
                            {
                                Eng.m_renderMgr.m_hud.startColorDraw(hudDrawEnum.triangle);
                                Eng.m_renderMgr.m_hud.addFillWedge(cx, cy, ri, ro, sa, ea, c4, 16);
                                Eng.m_renderMgr.m_hud.renderColorList();
                            }
                            else
                            {
                                Eng.m_renderMgr.m_textMgr.drawText(TextAlign.center, cx - br * 0.625f, cy + br * 0.3f - m_smallFont.fontHeight, m_smallFont, Col4.White, "Defeat");
                                Eng.m_renderMgr.m_textMgr.drawText(TextAlign.center, cx - br * 0.625f, cy + br * 0.3f, m_smallFont, Col4.White, "Empire");
                            }
                            // The ring mark is added on top of region 8 independently of
                            // defeat_empire.
                            if (m_renderFeature.Contains("niven_ring"))
                            {
                                Eng.m_renderMgr.m_hud.startColorDraw(hudDrawEnum.triangle);
                                Eng.m_renderMgr.m_hud.addDrawCircle(cx - br * 0.425f, cy + br * 0.475f, squareSize * 0.01f, Col4.White, squareSize * 0.005f, 16);
                                Eng.m_renderMgr.m_hud.renderColorList();
                                calloutLine(cx - br * 0.425f, cy + br * 0.515f, cx - br * 0.7f, cy + br * 0.75f, xe, false);
                                Eng.m_renderMgr.m_textMgr.drawText(TextAlign.right, cx - br * (0.625f + 0.10f), cy + br * 0.75f - m_smallFont.fontHeight, m_smallFont, Col4.White, "Niven");
                                Eng.m_renderMgr.m_textMgr.drawText(TextAlign.right, cx - br * (0.625f + 0.10f), cy + br * 0.75f, m_smallFont, Col4.White, "Ring");
                            }
                            break;
                        case 9:
                            if (!m_renderFeature.Contains("crush_alliance"))
                            {
                                Eng.m_renderMgr.m_hud.startColorDraw(hudDrawEnum.triangle);
                                Eng.m_renderMgr.m_hud.addFillWedge(cx, cy, ri, ro, sa, ea, c4, 16);
                                Eng.m_renderMgr.m_hud.renderColorList();
                            }
                            else
                            {
                                Eng.m_renderMgr.m_textMgr.drawText(TextAlign.center, cx - br * 0.625f, cy - br * 0.4f - m_smallFont.fontHeight, m_smallFont, Col4.White, "Crush");
                                Eng.m_renderMgr.m_textMgr.drawText(TextAlign.center, cx - br * 0.625f, cy - br * 0.4f, m_smallFont, Col4.White, "Rebel");
                                Eng.m_renderMgr.m_textMgr.drawText(TextAlign.center, cx - br * 0.625f, cy - br * 0.4f + m_smallFont.fontHeight, m_smallFont, Col4.White, "Alliance");
                            }
                            break;
                        case 10:
                            if (!m_renderFeature.Contains("join_federation"))
                            {
                                Eng.m_renderMgr.m_hud.startColorDraw(hudDrawEnum.triangle);
                                Eng.m_renderMgr.m_hud.addFillWedge(cx, cy, ri, ro, sa, ea, c4, 16);
                                Eng.m_renderMgr.m_hud.renderColorList();
                            }
                            else
                            {
                                Eng.m_renderMgr.m_textMgr.drawText(TextAlign.center, cx, cy - br * 0.7f - m_smallFont.fontHeight, m_smallFont, Col4.White, "Join");
                                Eng.m_renderMgr.m_textMgr.drawText(TextAlign.center, cx, cy - br * 0.7f, m_smallFont, Col4.White, "Federation");
                            }
                            break;
                        case 11:
                            if (!m_renderFeature.Contains("progenitor_domain"))
                            {
                                Eng.m_renderMgr.m_hud.startColorDraw(hudDrawEnum.triangle);
                                Eng.m_renderMgr.m_hud.addFillWedge(cx, cy, ri, ro, sa, ea, c4, 16);
                                Eng.m_renderMgr.m_hud.renderColorList();
                            }
                            else
                            {
                                Eng.m_renderMgr.m_textMgr.drawText(TextAlign.center, cx + br * 0.6f, cy - br * 0.35f - m_smallFont.fontHeight, m_smallFont, Col4.White, "Progenitor");
                                Eng.m_renderMgr.m_textMgr.drawText(TextAlign.center, cx + br * 0.6f, cy - br * 0.35f, m_smallFont, Col4.White, "Domain");
                            }
                            break;

                    }
                    // Every wedge gets a white outline whether covered or revealed.
                    Eng.m_renderMgr.m_hud.startColorDraw(hudDrawEnum.triangle);
                    Eng.m_renderMgr.m_hud.addDrawWedge(cx, cy, ri, ro, sa, ea, squareSize * 0.0025f, Col4.White, 16);
                    Eng.m_renderMgr.m_hud.renderColorList();
                }
            }
        }
        /// <summary>
        /// Draws an L-shaped leader: an optional dot at the start, a vertical bar from the start to
        /// height ey, then a horizontal bar along ey to ex, each bar half of ps thick.
        /// </summary>
        public void calloutLine(float cx, float cy, float ex, float ey, float ps, bool drawCircle)
        {
            Eng.m_renderMgr.m_hud.startColorDraw(hudDrawEnum.triangle);
            if (drawCircle)
            {
                Eng.m_renderMgr.m_hud.addFillCircle(cx, cy, ps, Col4.White, 8);
            }

            // Centred on cx, so the vertical bar is as thick as the horizontal one, which is
            // centred on ey.
            Eng.m_renderMgr.m_hud.addFillRect(new Rect(cx - ps * 0.25f, cy, ps * 0.5f, ey - cy), Col4.White);
            Eng.m_renderMgr.m_hud.addFillRect(new Rect(cx, ey - ps * 0.25f, ex - cx, ps * 0.5f), Col4.White);
            Eng.m_renderMgr.m_hud.renderColorList();
        }
        /// <summary>
        /// Each array describes one star system's rings from the inside out: 1 is a thin ring with
        /// an orbiting body, 2 a thick grey belt, any other value a thin ring with nothing on it.
        /// </summary>
        readonly int[] solSystemDesc = new int[] { 1, 1, 2, 1 };
        readonly int[] cygniSystemDesc = new int[] { 2, 1, 1 };
        readonly int[] wolfSystemDesc = new int[] { 1, 1 };
        readonly int[] rossSystemDesc = new int[] { 2, 1, 1 };
        readonly int[] centauriSystemDesc = new int[] { 1, 2, 1, 1 };
        readonly int[] siriusSystemDesc = new int[] { 1, 2 };
        readonly int[] eridanSystemDesc = new int[] { 1, 1, 1 };
        readonly int[] indiSystemDesc = new int[] { 1, 2, 2 };
        readonly int[] procyonSystemDesc = new int[] { 1 };

        /// <summary>
        /// Draws the sector stage: nine star systems at fixed fractions of the map, with paths and
        /// markers switched on by sector events.
        /// </summary>
        void renderSector()
        {
            float squareSize = Eng.m_viewportWidth;
            float squareSize2 = m_viewButtonY - c_statHeight * 2;
            if (squareSize < squareSize2)
                squareSize2 = squareSize;
            else if (squareSize2 < squareSize)
                squareSize = squareSize2;
            float cx = Eng.m_viewportWidth / 2; // centre of stars
            float cy = c_statHeight + (m_viewButtonY) / 2;
            // Star radii are multiples of u, 0.225% of the square.
            float u = squareSize * 0.00225f;
            // Sol passes 1 * u as its orbit speed, which scales with the map size, while the
            // others pass a fixed 1 or 2.
            renderSystem(cx, cy, 7f * u, 1f * u, solSystemDesc, "Sol");
            // Offsets are fractions of the square width for x and of the band height for y,
            // measured from the map centre.
            renderSystem(cx + squareSize * -0.3f, cy + squareSize2 * -0.2f, 10f * u, 2f, cygniSystemDesc, "Cygni");
            renderSystem(cx + squareSize * 0.2f, cy + squareSize2 * -0.2f, 8f * u, 1, wolfSystemDesc, "Wolf 359");
            renderSystem(cx + squareSize * -0.1f, cy + squareSize2 * 0.3f, 7f * u, 1, rossSystemDesc, "Ross");
            renderSystem(cx + squareSize * -0.35f, cy + squareSize2 * 0.15f, 9f * u, 1, centauriSystemDesc, "Centauri");
            renderSystem(cx + squareSize * 0.32f, cy + squareSize2 * 0.35f, 6f * u, 1, siriusSystemDesc, "Sirius");
            renderSystem(cx + squareSize * 0.25f, cy + squareSize2 * 0.1f, 10f * u, 1, eridanSystemDesc, "Eridani");
            renderSystem(cx + squareSize * -0.1f, cy + squareSize2 * -0.35f, 5f * u, 1, indiSystemDesc, "Indi");
            renderSystem(cx + squareSize * 0.35f, cy + squareSize2 * -0.375f, 15f * u, 1, procyonSystemDesc, "Procyon");

            if (m_renderFeature.Contains("maelstrom"))
            {
                float mx = cx + squareSize * 0.2f;
                float my = cy + squareSize2 * 0.39f;
                float ms = squareSize * 0.15f;
                // Spins once every 8 seconds.
                float mt = ((float)(m_lastUpdateMS % 8000) / 8000) * mut.PI * 2;
                Eng.m_renderMgr.m_hud.immDrawTexture(anchorEnum.center, mx, my, mt, ms, ms, Col4.White, m_maelstrom);
            }

            if (m_renderFeature.Contains("first_colony"))
            {
                // A dotted path from Sol at the centre to Ross.
                renderLeapPath(cx, cy, squareSize, squareSize2, 0, 0, -0.1f, 0.3f, 1, Col4.White);
            }
            // Three rings expand to four times pbr over 3 seconds, a third apart, around a
            // kite-shaped probe.
            if (m_renderFeature.Contains("alien_probe"))
            {
                float px = cx + squareSize * -0.22f;
                float py = cy + squareSize2 * -0.3f;

                float pbr = squareSize * 0.01f;
                float pw1 = ((float)(m_lastUpdateMS % 3000) / 3000) * pbr * 4;
                float pw2 = ((float)((m_lastUpdateMS + 1000) % 3000) / 3000) * pbr * 4;
                float pw3 = ((float)((m_lastUpdateMS + 2000) % 3000) / 3000) * pbr * 4;

                Eng.m_renderMgr.m_hud.startColorDraw(hudDrawEnum.triangle);
                Eng.m_renderMgr.m_hud.addDrawCircle(px, py, pw1, Col4.White, 3, 16);
                Eng.m_renderMgr.m_hud.addDrawCircle(px, py, pw2, Col4.White, 3, 16);
                Eng.m_renderMgr.m_hud.addDrawCircle(px, py, pw3, Col4.White, 3, 16);
                Eng.m_renderMgr.m_hud.addFilledPoly(new float[,] { { px - pbr, py }, { px, py - pbr }, { px + pbr, py }, { px, py + pbr * 2 } }, Col4.White);
                Eng.m_renderMgr.m_hud.renderColorList();
            }
            if (m_renderFeature.Contains("bypass"))
            {
                float bpx = cx + squareSize * -0.21f;
                float bpy = cy + squareSize2 * -0.15f;
                float bdx = cx + squareSize * 0.27f;
                float bdy = cy + squareSize2 * -0.375f;
                float bpr = squareSize * 0.01f;
                // The same end points as the two circles below, given here as fractions rather
                // than pixels.
                renderLeapPath(cx, cy, squareSize, squareSize2, -0.21f, -0.15f, 0.27f, -0.375f, 1, Col4.White);

                Eng.m_renderMgr.m_hud.startColorDraw(hudDrawEnum.triangle);
                Eng.m_renderMgr.m_hud.addDrawCircle(bpx, bpy, bpr, Col4.White, 3, 16);
                Eng.m_renderMgr.m_hud.addDrawCircle(bdx, bdy, bpr, Col4.White, 3, 16);
                Eng.m_renderMgr.m_hud.renderColorList();
            }

            // Two arcs face each other 3 dmr apart, with three bars sweeping between them, 0.5
            // seconds apart in a 1.5-second cycle.
            if (m_renderFeature.Contains("dark_matter"))
            {
                float dmx = cx + squareSize * -0.3f;
                float dmy = cy + squareSize2 * 0.35f;
                float dmr = squareSize * 0.04f;
                float dmt = squareSize * 0.005f;
                Eng.m_renderMgr.m_hud.startColorDraw(hudDrawEnum.triangle);
                Eng.m_renderMgr.m_hud.addDrawCircle(dmx + dmr * 1.5f, dmy, dmr, Col4.White, dmt, 16, mut.PI * 1.3f, mut.PI * 0.7f);
                Eng.m_renderMgr.m_hud.addDrawCircle(dmx - dmr * 1.5f, dmy, dmr, Col4.White, dmt, 16, mut.PI * -0.3f, mut.PI * 0.3f);
                // Each bar starts on the right arc and runs left to the point on the left arc
                // whose angle mirrors it.
                for (int tt = 0; tt < 3; tt++)
                {
                    float tff = (float)((m_lastUpdateMS + tt * 500) % 1500) / 1500 * 0.6f * mut.PI;
                    float dax = dmx + dmr * 1.5f + dmr * mut.cos(tff + mut.PI * 0.7f);
                    float day = dmy + dmr * mut.sin(tff + mut.PI * 0.7f);
                    float dbx = dmx - dmr * 1.5f + dmr * mut.cos(-tff + mut.PI * 0.3f);
                    Eng.m_renderMgr.m_hud.addFillRect(new Rect(dax, day - dmt, dbx - dax, dmt * 2), Col4.White);
                }
                Eng.m_renderMgr.m_hud.renderColorList();
            }

            // A probe circling Eridani's position at three times that star's radius of 10 u, with
            // expanding rings around it.
            if (m_renderFeature.Contains("alien_colony"))
            {
                float ax = cx + squareSize * 0.25f;
                float ay = cy + squareSize2 * 0.1f;
                float aRad = squareSize * 0.00225f * 10;
                float arx = aRad * 2;
                float ar1 = aRad;
                float ar2 = 1;
                arx += ar1;
                ar1 *= 1.1f;
                // The orbit period in milliseconds is radius * 1000 / ar2; with ar2 at 1, a
                // 30-pixel orbit takes 30 seconds.
                int arl = (int)(arx * 1000.0f / ar2);
                float ath = ((float)(m_lastUpdateMS % arl) / (float)arl) * mut.PI * 2;
                float az = mut.cos(ath) * arx + ax;
                float ae = mut.sin(ath) * arx + ay;

                float pbr = squareSize * 0.01f;
                float pw1 = ((float)(m_lastUpdateMS % 3000) / 3000) * pbr * 4;
                float pw2 = ((float)((m_lastUpdateMS + 1000) % 3000) / 3000) * pbr * 4;
                float pw3 = ((float)((m_lastUpdateMS + 2000) % 3000) / 3000) * pbr * 4;

                Eng.m_renderMgr.m_hud.startColorDraw(hudDrawEnum.triangle);
                Eng.m_renderMgr.m_hud.addDrawCircle(az, ae, pw1, Col4.White, 3, 16);
                Eng.m_renderMgr.m_hud.addDrawCircle(az, ae, pw2, Col4.White, 3, 16);
                Eng.m_renderMgr.m_hud.addDrawCircle(az, ae, pw3, Col4.White, 3, 16);
                Eng.m_renderMgr.m_hud.addDrawThickRect(new Rect(az - pbr, ae - pbr, pbr * 2, pbr * 2), Col4.White, 3);
                Eng.m_renderMgr.m_hud.renderColorList();
            }

            // Paths from Sol to Centauri, Eridani and Wolf 359.
            if (m_renderFeature.Contains("leap_paths"))
            {
                renderLeapPath(cx, cy, squareSize, squareSize2, 0, 0, -0.35f, 0.15f, 1, Col4.White);
                renderLeapPath(cx, cy, squareSize, squareSize2, 0, 0, 0.25f, 0.1f, 1, Col4.White);
                renderLeapPath(cx, cy, squareSize, squareSize2, 0, 0, 0.2f, -0.2f, 1, Col4.White);
            }
            // Thinner grey paths from Cygni to Centauri, Sirius to Eridani, and Indi to Wolf 359.
            if (m_renderFeature.Contains("sector_commerce"))
            {
                renderLeapPath(cx, cy, squareSize, squareSize2, -0.3f, -0.2f, -0.35f, 0.15f, 0.5f, Col4.Gray);
                renderLeapPath(cx, cy, squareSize, squareSize2, 0.32f, 0.35f, 0.25f, 0.1f, 0.5f, Col4.Gray);
                renderLeapPath(cx, cy, squareSize, squareSize2, -0.1f, -0.35f, 0.2f, -0.2f, 0.5f, Col4.Gray);
            }
            if (m_renderFeature.Contains("detect_array"))
            {
                float cdx = cx + squareSize * -0.175f;
                float cdy = cy + squareSize2 * -0.025f;
                float cdr = squareSize * 0.015f;
                Eng.m_renderMgr.m_hud.startColorDraw(hudDrawEnum.triangle);
                // A vertical mast five cdr tall; the seven bars across it swing in width.
                Eng.m_renderMgr.m_hud.addFilledPoly(new float[,] { { cdx + cdr * 0.1f, cdy - cdr * 2.5f }, { cdx + cdr * 0.1f, cdy + cdr * 2.5f }, { cdx - cdr * 0.1f, cdy + cdr * 2.5f }, { cdx - cdr * 0.1f, cdy - cdr * 2.5f } }, Col4.White);
                for (int i = 0; i < 7; i++)
                {
                    // Each half-width follows a cosine of amplitude 1.5 cdr over 2.5 seconds, each
                    // bar 250 ms behind the one before; dh spaces the bars 4/7 cdr apart, centred
                    // on the mast.
                    float dw = mut.cos((m_lastUpdateMS + i * 250) % 2500 / 2500f * mut.PI * 2) * cdr * 1.5f;
                    float dh = cdr * 4 / 7 * (i - 3);

                    Eng.m_renderMgr.m_hud.addFilledPoly(new float[,] { { cdx - dw, cdy + dh - cdr * 0.1f }, { cdx + dw, cdy + dh - cdr * 0.1f }, { cdx + dw, cdy + dh + cdr * 0.1f }, { cdx - dw, cdy + dh + cdr * 0.1f } }, Col4.White);
                    Eng.m_renderMgr.m_hud.addFillCircle(cdx - dw, cdy + dh, cdr * 0.25f, Col4.White, 8);
                    Eng.m_renderMgr.m_hud.addFillCircle(cdx + dw, cdy + dh, cdr * 0.25f, Col4.White, 8);
                }
                Eng.m_renderMgr.m_hud.renderColorList();
            }
            if (m_renderFeature.Contains("nebula_colony"))
            {
                float ncx = cx + squareSize * 0.10f;
                float ncy = cy + squareSize2 * 0.2f;
                float ncs = squareSize * 0.13f;
                // The image is skipped until the texture reports it is loaded; the two colony dots
                // are drawn either way.
                if (m_nebula.m_loaded)
                    Eng.m_renderMgr.m_hud.immDrawTexture(anchorEnum.center, ncx, ncy, ncs, ncs * m_nebula.m_height / m_nebula.m_width, Col4.White, m_nebula);
                Eng.m_renderMgr.m_hud.startColorDraw(hudDrawEnum.triangle);
                Eng.m_renderMgr.m_hud.addFillCircle(ncx + ncs * -0.20f, ncy + ncs * 0.1f, ncs * 0.025f, Col4.White, 8);
                Eng.m_renderMgr.m_hud.addFillCircle(ncx + ncs * 0.10f, ncy + ncs * -0.10f, ncs * 0.025f, Col4.White, 8);
                Eng.m_renderMgr.m_hud.renderColorList();
            }
        }
        /// <summary>
        /// Draws a star of radius sr at (sx, sy) with the rings listed in pl and the system name
        /// underneath; om sets how fast the orbiting bodies move.
        /// </summary>
        void renderSystem(float sx, float sy, float sr, float om, int[] pl, string name)
        {
            Eng.m_renderMgr.m_hud.startColorDraw(hudDrawEnum.triangle);
            Eng.m_renderMgr.m_hud.addFillCircle(sx, sy, sr, Col4.White, 16);
            // The first ring is at twice the star radius; gaps start at one star radius and grow
            // 10% per ring, so sr 10 with four rings gives radii 20, 30, 41 and 53.1.
            float pd = sr * 2;
            float pdi = sr;

            for (int t = 0; t < pl.Length; t++)
            {
                // Type 2 rings are thick grey bands half a star radius wide; all others are thin
                // white lines.
                if (pl[t] == 2)
                    Eng.m_renderMgr.m_hud.addDrawCircle(sx, sy, pd, Col4.Gray, sr * 0.5f, 32);
                else
                    Eng.m_renderMgr.m_hud.addDrawCircle(sx, sy, pd, Col4.White, 2, 32);
                if (pl[t] == 1)
                {
                    // The period in milliseconds is radius * 1000 / om, so every body moves about
                    // 2π·om pixels per second whatever its ring: radius 40 with om 2 takes 20
                    // seconds a turn.
                    int a = (int)(pd * 1000 / om);
                    float tH = (float)(m_lastUpdateMS % a) / (float)a * mut.PI * 2;
                    float bx = mut.cos(tH) * pd + sx;
                    float by = mut.sin(tH) * pd + sy;
                    float dr = sr * 0.4f;
                    Eng.m_renderMgr.m_hud.addFillCircle(bx, by, dr, Col4.White, 8);
                }

                pd += pdi;
                pdi *= 1.1f;
            }
            Eng.m_renderMgr.m_hud.renderColorList();
            // After the loop pd has been advanced past the last ring; subtracting the grown gap
            // puts the label just inside the outer ring, nudged down a fifth of a line, and with
            // no rings it sits at the star's edge.
            Eng.m_renderMgr.m_textMgr.drawText(TextAlign.center, sx, sy + pd - pdi + m_smallFont.fontHeight * 0.2f, m_smallFont, Col4.White, name);
        }
        /// <summary>
        /// Draws a dotted line between two points given as fractions of ww and wh from (sx, sy),
        /// with the dots marching from a to b over 5 seconds.
        /// </summary>
        void renderLeapPath(float sx, float sy, float ww, float wh, float ax, float ay, float bx, float by, float lw, Col4 co)
        {
            float len = mut.sqrt((ax - bx) * (ax - bx) + (ay - by) * (ay - by));
            Eng.m_renderMgr.m_hud.startColorDraw(hudDrawEnum.triangle);
            float xe = ww * 0.005f * lw;
            // Forty dots per unit of fractional length: the Sol to Ross path, about 0.32 long,
            // gets 12 dots, and a length under 1/40 gets none.
            int num = (int)(len * 40);
            float d = 1 / (float)num;
            int t1 = 5000;
            for (int t = 0; t < num; t++)
            {
                // Each dot's position is the shared phase plus its own offset, wrapped back past 1
                // so dots keep entering at a.
                float p = ((float)(m_lastUpdateMS % t1)) / (float)t1 + t * d;
                if (p > 1)
                    p = p - 1;
                float xx = mut.lerp(sx + ww * ax, sx + ww * bx, p);
                float yy = mut.lerp(sy + wh * ay, sy + wh * by, p);
                Eng.m_renderMgr.m_hud.addFillCircle(xx, yy, xe, co, 4);
            }
            Eng.m_renderMgr.m_hud.renderColorList();
        }
        /// <summary>
        /// Draws the solar-system stage: the Sun and nine rings from the inside out with planets
        /// and extras, then a second pass for textures so they land on top of the shapes.
        /// </summary>
        void renderSolSystem()
        {
            float squareSize = Eng.m_viewportWidth;
            float squareSize2 = m_viewButtonY - c_statHeight * 2;
            if (squareSize < squareSize2)
                squareSize2 = squareSize;
            else if (squareSize2 < squareSize)
                squareSize = squareSize2;

            float cx = Eng.m_viewportWidth / 2; // centre of the sun
            float cy = c_statHeight + (m_viewButtonY) / 2;

            Eng.m_renderMgr.m_hud.startColorDraw(hudDrawEnum.triangle); // For path
            // Sun radius x, 2% of the square; every size below scales from it.
            float x = squareSize * 0.02f;
            Eng.m_renderMgr.m_hud.addFillCircle(cx, cy, x, Col4.White, 16);
            if (m_renderFeature.Contains("solar_amplifier"))
            {
                // Six arcs around the Sun turn once per second.
                float rt = ((float)(m_lastUpdateMS % 1000) / 1000) * mut.PI * 2;
                for (int tt = 0; tt < 6; tt++)
                {
                    float stheta = rt + (((float)tt) * mut.PI * 2) / 6;
                    float ettheta = stheta + (mut.PI * 2) / 6 * 0.75f;
                    Eng.m_renderMgr.m_hud.addDrawCircle(cx, cy, x * 1.5f, Col4.White, 6, 3, stheta, ettheta);
                }
            }
            // The first ring is at 2.5 x; gaps start at 1.5 x and grow 10% per ring, and the
            // second loop below repeats these steps.
            float r = x * 2.5f;
            float rx = x * 1.5f;
            for (int i = 0; i < 9; i++)
            {
                float th = 4;
                Col4 co = Col4.White;
                // Ring 4 is a thick dark-grey belt and gets no planet disc.
                if (i == 4)
                {
                    th = 16;
                    co = Col4.DarkGray;
                }
                Eng.m_renderMgr.m_hud.addDrawCircle(cx, cy, r, co, th, 64);
                // The period in milliseconds is the radius times 1000, so each planet moves about
                // 2π pixels per second: a 36-pixel ring takes 36 seconds.
                int a = (int)(r * 1000);
                float t = ((float)(m_lastUpdateMS % a) / (float)a) * mut.PI * 2;
                float dx = mut.cos(t) * r + cx;
                float dy = mut.sin(t) * r + cy;
                float dr = x * 0.5f;
                if (i != 4)
                    Eng.m_renderMgr.m_hud.addFillCircle(dx, dy, dr, Col4.White, 16);

                // Draw moons
                switch (i)
                {
                    // The Moon circles Earth at twice the planet radius with the same
                    // c_moonOrbitMS period used on the Earth map.
                    case 2: // Earth gets the moon
                        float emr = dr * 2;
                        Eng.m_renderMgr.m_hud.addDrawCircle(dx, dy, emr, Col4.White, 2, 32);
                        float et = (float)(m_lastUpdateMS % (c_moonOrbitMS)) / (float)(c_moonOrbitMS) * mut.PI * 2;
                        float mdx = mut.cos(et) * emr + dx;
                        float mdy = mut.sin(et) * emr + dy;
                        Eng.m_renderMgr.m_hud.addFillCircle(mdx, mdy, dr * 0.5f, Col4.White, 8);
                        break;
                    case 3: // Mars get the defences
                        if (m_renderFeature.Contains("mars_colony"))
                        {
                            // Three rings expand from the planet radius to three times it every 2
                            // seconds, a third of a period apart.
                            float fr = (float)(m_lastUpdateMS % 2000) / 2000 * dr * 2 + dr;
                            float fr2 = (float)((m_lastUpdateMS + 666) % 2000) / 2000 * dr * 2 + dr;
                            float fr3 = (float)((m_lastUpdateMS + 1333) % 2000) / 2000 * dr * 2 + dr;
                            Eng.m_renderMgr.m_hud.addDrawCircle(dx, dy, fr, Col4.Gray, 2, 16);
                            Eng.m_renderMgr.m_hud.addDrawCircle(dx, dy, fr2, Col4.Gray, 2, 16);
                            Eng.m_renderMgr.m_hud.addDrawCircle(dx, dy, fr3, Col4.Gray, 2, 16);
                        }

                        break;
                    case 4: // Ceres gets the asteroid belt
                        if (m_renderFeature.Contains("ceres_colony"))
                        {
                            // A body on the belt at the angle a planet would have on that ring.
                            float period = r * 1000;
                            float at = (m_lastUpdateMS % period) / period * mut.PI * 2;
                            float bx = mut.cos(at) * r + cx;
                            float by = mut.sin(at) * r + cy;
                            Eng.m_renderMgr.m_hud.addFillCircle(bx, by, x * 0.5f, Col4.White, 6);
                        }
                        if (m_renderFeature.Contains("stanford_torus"))
                        {
                            float period = r * 1000;
                            // 1.25 half turns, five eighths of a turn, ahead of that angle.
                            float sth = (m_lastUpdateMS % period) / period * mut.PI * 2 + mut.PI * 1.25f;
                            float sx = mut.cos(sth) * r + cx;
                            float sy = mut.sin(sth) * r + cy;
                            Eng.m_renderMgr.m_hud.addFillRect(new Rect(sx, sy - x * 0.5f, x * 1.1f, x), Col4.White);
                            Eng.m_renderMgr.m_hud.addFillCircle(sx, sy, x * 0.5f, Col4.White, 16);
                            Eng.m_renderMgr.m_hud.addFillCircle(sx + x * 1.1f, sy, x * 0.5f, Col4.White, 16);
                            Eng.m_renderMgr.m_hud.addFillCircle(sx, sy, x * 0.45f, Col4.Black, 16);
                        }
                        break;
                    case 5:
                        if (m_renderFeature.Contains("jupiter_farming"))
                        {
                            // A four-cell platform just outside ring 5, leading its planet by a
                            // tenth of a half turn.
                            float ljth = t + mut.PI * 0.1f;
                            float lcx = mut.cos(ljth) * (r * 1.1f) + cx;
                            float lcy = mut.sin(ljth) * (r * 1.1f) + cy;
                            float dj = x * 0.5f;
                            Eng.m_renderMgr.m_hud.addFillCircle(lcx - dj, lcy - dj, dj, Col4.White, 8);
                            Eng.m_renderMgr.m_hud.addFillCircle(lcx + dj, lcy + dj, dj, Col4.White, 8);
                            Eng.m_renderMgr.m_hud.addFillCircle(lcx - dj, lcy + dj, dj, Col4.White, 8);
                            Eng.m_renderMgr.m_hud.addFillCircle(lcx + dj, lcy - dj, dj, Col4.White, 8);
                            Eng.m_renderMgr.m_hud.addDrawCircle(lcx, lcy, dj * 1.5f, Col4.White, 4, 8);
                            // Five dots 0.2 apart stream from the planet to the platform, each
                            // crossing once per second.
                            for (int ph = 0; ph < 5; ph++)
                            {
                                float ft = (m_lastUpdateMS % (1000)) / 1000f + ph * 0.2f;
                                if (ft > 1)
                                    ft--;
                                float fpx = mut.lerp(dx, lcx, ft);
                                float fpy = mut.lerp(dy, lcy, ft);
                                Eng.m_renderMgr.m_hud.addFillCircle(fpx, fpy, dj * 0.5f, Col4.White, 4);
                            }
                        }
                        break;
                    case 6: // Saturn gets the rings
                        // The ring is as wide as half its radius.
                        float SatRingROuter = dr * 2;
                        Eng.m_renderMgr.m_hud.addDrawCircle(dx, dy, SatRingROuter, Col4.Gray, SatRingROuter * 0.5f, 16);
                        break;

                }
                // Stations on rings 5 and 7 sit opposite their planets.
                if (i == 5 || i == 7) // Gas giants get space stations
                {
                    if (m_renderFeature.Contains("space_stations"))
                    {
                        float sgrt = t + mut.PI;
                        float sgx = mut.cos(sgrt) * r + cx;
                        float sgy = mut.sin(sgrt) * r + cy;
                        float sgr = x * 0.75f;

                        Eng.m_renderMgr.m_hud.addFilledPoly(new float[,] { { sgx - sgr, sgy - sgr * 0.5f }, { sgx, sgy - sgr }, { sgx + sgr, sgy - sgr * 0.5f }, { sgx, sgy + sgr * 0.5f } }, Col4.White);
                        Eng.m_renderMgr.m_hud.addFilledPoly(new float[,] { { sgx - sgr, sgy + sgr * 0.5f }, { sgx, sgy + sgr }, { sgx + sgr, sgy + sgr * 0.5f }, { sgx, sgy - sgr * 0.5f } }, Col4.White);

                        float dtScale = 0.5f;
                        // Smaller black copies hollow out the station shapes.
                        Eng.m_renderMgr.m_hud.addFilledPoly(new float[,] { { sgx - sgr * dtScale, sgy - sgr * 0.5f }, { sgx, sgy - sgr * dtScale }, { sgx + sgr * dtScale, sgy - sgr * 0.5f }, { sgx, sgy + sgr * 0.5f * dtScale } }, Col4.Black);
                        Eng.m_renderMgr.m_hud.addFilledPoly(new float[,] { { sgx - sgr * dtScale, sgy + sgr * 0.5f }, { sgx, sgy + sgr * dtScale }, { sgx + sgr * dtScale, sgy + sgr * 0.5f }, { sgx, sgy - sgr * 0.5f * dtScale } }, Col4.Black);
                    }
                }
                r += rx;
                rx *= 1.1f;
            }
            // All shapes from the first pass are drawn here, before the textures of the second
            // pass.
            Eng.m_renderMgr.m_hud.renderColorList();
            r = x * 2.5f;
            rx = x * 1.5f;
            // The for-increment repeats the first loop's radius steps, so both passes use the same
            // rings.
            for (int i = 0; i < 9; i++, r += rx, rx *= 1.1f)
            {
                int a = (int)(r * 1000);
                float t = ((float)(m_lastUpdateMS % a) / (float)a) * mut.PI * 2;
                switch (i)
                {
                    case 2: // between mars and earth

                        // On ring 2, the Earth ring of the first pass, opposite the planet,
                        // spinning ten times as fast as it orbits.
                        if (m_renderFeature.Contains("counter_earth"))
                        {
                            float fte = t + mut.PI;
                            float fx = mut.cos(fte) * r + cx;
                            float fy = mut.sin(fte) * r + cy;
                            float fr = x * 1.5f;
                            float fthRot = fte * 10;

                            Eng.m_renderMgr.m_hud.immDrawTexture(anchorEnum.center, fx, fy, fthRot, fr, fr, Col4.White, m_counterEarth);
                        }

                        break;
                    case 6:
                        if (m_renderFeature.Contains("galactic_scope"))
                        {
                            // On ring 6, trailing its planet by an eighth of a half turn and
                            // turned to lie along the ring.
                            float gsa = t - mut.PI * 0.125f;
                            float sx = mut.cos(gsa) * r + cx;
                            float sy = mut.sin(gsa) * r + cy;
                            float sr = x * 2;
                            Eng.m_renderMgr.m_hud.immDrawTexture(anchorEnum.center, sx, sy, gsa + mut.PI * 0.5f, sr, sr, Col4.White, m_telescope);
                        }
                        break;

                }
            }

            // A fixed position in the upper right of the map.
            if (m_renderFeature.Contains("gen_ship"))
            {
                float gx = squareSize * 0.4f + cx;
                float gy = squareSize2 * -0.35f + cy;
                Eng.m_renderMgr.m_hud.immDrawTexture(anchorEnum.center, gx, gy, x * 3, x * 3, Col4.White, m_genShip);
            }
        }

        /// <summary>
        /// The order matters: tables first, then fonts and layout values, textures, controls, the
        /// initial view, a hard reset that builds a fresh game, and finally loading any saved game
        /// over it.
        /// </summary>
        public ModeGaCL()
        {
            // Fills the derived ship rows and the per-stage event tables that reset and
            // updateEventButtonText read.
            buildTable();
            m_rand = new System.Random();
            m_smallFont = new FontDef("Arial", 12, TextStyle.regular);
            m_medFont = new FontDef("Arial", 18, TextStyle.regular);
            m_largeFont = new FontDef("Arial", 22, TextStyle.bold);
            m_titleFont = new FontDef("Arial", 26, TextStyle.bold);
            c_xIndent = m_medFont.fontHeight / 4;
            c_yIndent = m_medFont.fontHeight / 4;
            Eng.m_renderMgr.m_clearColor = Col4.Black;

            // Layout
            m_purchaseButtonY = (int)(Eng.m_viewportHeight - Eng.m_bannerHeight - (m_medFont.fontHeight + 2 * m_smallFont.fontHeight) * 3.3f);
            // The view buttons take the 1.2 large-font lines just above the purchase area.
            m_viewButtonY = (int)(m_purchaseButtonY - m_largeFont.fontHeight * 1.2f);
            c_eventButtonWidth = (int)(Eng.m_viewportWidth * 0.14f);
            // Fits the name, cost and effect lines plus top and bottom padding.
            c_eventButtonHeight = m_medFont.fontHeight + m_smallFont.fontHeight * 2 + c_yIndent * 2;
            c_shipColumnWidth = (int)(Eng.m_viewportWidth * 0.4f);
            c_statHeight = (int)(m_smallFont.fontHeight * 3.5f);

            // Textures
            m_logo = Eng.m_renderMgr.m_textureMgr.get("gacl/images/ui/sds_logo_edge.png");
            // Ship textures must exist before buildShipButtons assigns them.
            m_shipImg = new Texture[c_shipTable.Length];
            for (int t = 0; t < c_shipTable.Length; t++)
            {
                m_shipImg[t] = Eng.m_renderMgr.m_textureMgr.get("gacl/images/hulls/" + c_shipTable[t].image + ".png");
            }
            m_earth = Eng.m_renderMgr.m_textureMgr.get("gacl/images/objects/earth01.png");
            m_moon = Eng.m_renderMgr.m_textureMgr.get("gacl/images/objects/moon.png");
            m_galaxy = Eng.m_renderMgr.m_textureMgr.get("gacl/images/objects/galaxy.png");
            m_telescope = Eng.m_renderMgr.m_textureMgr.get("gacl/images/objects/telescope.png");
            m_genShip = Eng.m_renderMgr.m_textureMgr.get("gacl/images/objects/gen_ship.png");
            m_counterEarth = Eng.m_renderMgr.m_textureMgr.get("gacl/images/objects/counter_earth.png");
            m_maelstrom = Eng.m_renderMgr.m_textureMgr.get("gacl/images/objects/maelstrom.png");
            m_nebula = Eng.m_renderMgr.m_textureMgr.get("gacl/images/objects/nebula.png");
            m_click = Eng.m_renderMgr.m_textureMgr.get("gacl/images/ui/Click.png");

            // Controls
            buildViewControls();
            // The build methods after buildViewControls add their groups to m_viewControls, which
            // is why it runs first.
            buildShipButtons();
            buildEventButtons();
            buildPostPhysicalButtons();
            buildSettingButtons();
            // Starts in the Ships view with its button highlighted.
            viewAction(m_viewButtons[0]);

            m_ppChoice = false;
            m_settingMode = false;
            m_buyAmount = 1;
            m_showLevel = false;
            m_nextStageEvent = false;
            // Needs the amount, ship and event buttons built above; it yields a fresh game that a
            // saved game then overwrites.
            reset(true);
            m_clickList = new List<clickEntry>();
            // Empty either way before loading fills it from the saved event flags.
            m_renderFeature = new HashSet<string>();
            readFromLocalStorage();
        }

        /// <summary>
        /// Writes the core state under fixed keys and restarts the autosave countdown; counters,
        /// features, stage and derived rates are not written because loading rebuilds them.
        /// </summary>
        void saveToLocalStorage()
        {
            CorpusLowLevel corpus = new CorpusLowLevel();
            // Written as 1 and not read back by readFromLocalStorage.
            corpus.add("m_version", 1);
            corpus.add("m_lastUpdateMS", m_lastUpdateMS);
            corpus.add("m_curMoney", m_curMoney);
            corpus.add("m_totalMoney", m_totalMoney);
            corpus.add("m_playTime", m_playTime);
            corpus.add("m_ppi", m_ppi);
            corpus.add("m_lastAssend", m_lastAscend); // the key keeps the spelling that saved games hold
            corpus.add("m_adBonusTime", m_adBonusTime);
            // Arrays are stored by position, so reordering c_shipTable or c_eventTable changes
            // which ships and events a saved game owns.
            corpus.add("m_shipCounts", m_shipCounts);
            corpus.add("m_eventPurchased", m_eventPurchased);
            string text = corpus.corpusOut();
            // The same fixed file name that readFromLocalStorage loads.
            Platform.OpSys.SaveText("gacldat.dat", text);
            // update saves again once this many milliseconds have passed.
            m_writeTime = c_writeTimeMS;
        }

        /// <summary>
        /// Loads the saved state over the fresh game made by reset(true), then rebuilds everything
        /// derived from it; a missing file leaves the fresh game as it is.
        /// </summary>
        void readFromLocalStorage()
        {
            string text = Platform.OpSys.LoadText("gacldat.dat");
            if (text == null)
                return;
            CorpusLowLevel corpus = new CorpusLowLevel();
            int pos = 0;
            corpus.corpusIn(text, ref pos);
            // The next update measures from this saved time, so production for the whole time the
            // game was closed is credited at once.
            m_lastUpdateMS = corpus.readLong("m_lastUpdateMS");
            m_curMoney = corpus.readDouble("m_curMoney");
            m_totalMoney = corpus.readDouble("m_totalMoney");
            m_playTime = corpus.readLong("m_playTime");
            m_ppi = corpus.readDouble("m_ppi");
            m_lastAscend = corpus.readLong("m_lastAssend");
            m_adBonusTime = corpus.readLong("m_adBonusTime");
            // Reads one count per current ship type, by position.
            for (int t = 0; t < m_shipCounts.Length; t++)
            {
                m_shipCounts[t] = corpus.readInt("m_shipCounts", t);
            }
            // A fresh array sized to the current table, so events past the saved length stay
            // unbought.
            m_eventPurchased = new bool[c_eventTable.Length];
            // Stage counters and map features are not saved; they are rebuilt from the flags,
            // adding to the zeroed counters that reset left.
            for (int t = 0; t < corpus.getLength("m_eventPurchased"); t++)
            {
                m_eventPurchased[t] = corpus.readBool("m_eventPurchased", t);
                if (m_eventPurchased[t])
                {
                    c_stage stage = c_eventTable[t].stage;
                    m_numPurchasedEvents[(int)stage]++;
                    m_totalEventsPurchased++;
                    string draw = c_eventTable[t].draw;
                    if (draw != null)
                    {
                        m_renderFeature.Add(draw);
                    }
                }
            }
            // Runs after the flags and m_ppi are restored, because calculateDPS reads both.
            for (int t = 0; t < c_shipTable.Length; t++)
            {
                calculateDPS(t);
                m_shipCost[t] = calculateCost(t);
                updateShipButtonText(t);
            }

            // The current stage is that of the first event not yet purchased
            m_curStage = c_stage.galaxy;
            // Starting from galaxy makes a save with every event bought land on the last stage.
            for (int t = 0; t < c_eventTable.Length; t++)
            {
                if (!m_eventPurchased[t])
                {
                    m_curStage = c_eventTable[t].stage;
                    break;
                }
            }
            updateEventButtonText();
            // Restarts the autosave countdown from a full interval.
            m_writeTime = c_writeTimeMS;
        }

        /// <summary>
        /// Derives ships 2 onward from ship 1 and finds, for each stage, its event count and the
        /// index of its last event; c_eventTable must list its stages grouped and in order for both
        /// results to hold.
        /// </summary>
        void buildTable()
        {
            // Ships after the first two are derived from the ship before them
            for (int t = 2; t < c_shipTable.Length; t++)
            {
                // Each later ship costs 8 times more, grows half a percent slower and produces 6
                // times more: ship 2 becomes 480, 11.5, 48 and ship 3 becomes 3840, 11, 288.
                // Entries 0 and 1 are never rewritten, so running this again gives the same
                // values.
                c_shipTable[t].baseCost = c_shipTable[t - 1].baseCost * 8;
                c_shipTable[t].exponent = c_shipTable[t - 1].exponent - 0.5;
                c_shipTable[t].dps = c_shipTable[t - 1].dps * 6;
            }

            // Count the events of each stage and find the last one
            c_stage lastStage = c_stage.earth;
            m_finalEventInStage = new int[(int)c_stage.numStages];
            m_numEvents = new int[(int)c_stage.numStages];
            for (int t = 0; t < c_eventTable.Length; t++)
            {
                c_stage stage = c_eventTable[t].stage;
                m_numEvents[(int)stage]++;
                // A stage change at index t closes the previous stage at t - 1: if the Earth
                // events fill 0 to 11, the change at 12 records 11.
                if (stage != lastStage)
                {
                    m_finalEventInStage[(int)lastStage] = t - 1;
                    lastStage = stage;
                }
            }
            // No change follows the last stage, so it is closed at the table's end.
            m_finalEventInStage[(int)c_stage.galaxy] = c_eventTable.Length - 1;
        }

        /// <summary>
        /// Turns the wall-clock time since the last call into play time, the autosave countdown,
        /// the ad-bonus countdown and money, then ages click effects and restyles the buttons.
        /// </summary>
        public override void update(float elapsed)
        {
            // Multiplier for both play time and earnings; 1 keeps them at real time.
            long timeScale = 1;
            DateTime now = DateTime.Now;
            // Wall-clock time, so elapsed time stays real time even across a closed app.
            long nowMS = now.Ticks / TimeSpan.TicksPerMillisecond;
            // The first call after loading covers the whole time since the save; after a reset it
            // covers only the time since that reset.
            long deltaMS = nowMS - m_lastUpdateMS;
            m_playTime += deltaMS * timeScale;
            // A countdown set by each save; once negative it triggers the next save.
            m_writeTime -= deltaMS;
            if (m_writeTime < 0)
                saveToLocalStorage();
            // Kept at zero or above, so a long absence simply ends the bonus.
            m_adBonusTime -= deltaMS;
            if (m_adBonusTime < 0)
                m_adBonusTime = 0;

            double dps = 0;
            for (int t = 0; t < c_shipTable.Length; t++)
                dps += m_shipDPS[t];
            // Production per second times elapsed seconds: 240 per second over 500 ms earns 120.
            double earned = dps * (deltaMS / 1000.0);
            // Checked after subtracting the whole delta, so a gap longer than the remaining bonus
            // earns single income for all of it.
            if (m_adBonusTime > 0)
                earned *= 2;
            earned *= timeScale;
            m_curMoney += earned;
            m_totalMoney += earned;
            // The square root of lifetime earnings in trillions, rounded down: 4e12 gives 2 PPI,
            // 1e14 gives 10, anything under 1e12 gives 0.
            m_newPpi = Math.Floor(Math.Sqrt(m_totalMoney / 1e12));
            updateClickList(deltaMS);
            // Stored after use so the next call measures from now.
            m_lastUpdateMS = nowMS;
            // Money changes every update, so affordability is rechecked every update.
            colorButtons();
        }

        /// <summary>
        /// Ages every click effect by the elapsed time and removes those older than c_clickTime;
        /// the index only advances when an entry stays, so a removal never skips the entry that
        /// slides into its place.
        /// </summary>
        void updateClickList(float deltaMS)
        {
            int i = 0;
            while (i < m_clickList.Count)
            {
                m_clickList[i].time += deltaMS;
                if (m_clickList[i].time > c_clickTime)
                    m_clickList.RemoveAt(i);
                else
                    i++;
            }
        }

        /// <summary>
        /// Greys and disables what cannot be bought: ships by the price of the current batch,
        /// events by their price, empty slots always, and the Bonus button unless an ad is loaded.
        /// </summary>
        void colorButtons()
        {
            for (int t = 0; t < m_shipButtons.Length; t++)
            {
                CntlButton bn = m_shipButtons[t];
                // m_shipCost is the price of m_buyAmount ships, so switching to 100 can grey out
                // ships that are affordable singly.
                if (m_shipCost[t] <= m_curMoney)
                {
                    bn.m_fillCol = Col4.Null;
                    bn.m_enabled = true;
                }
                else
                {
                    bn.m_fillCol = c_insufficientColor;
                    bn.m_enabled = false;
                }
            }
            for (int t = 0; t < m_eventButtons.Length; t++)
            {
                CntlButton bn = m_eventButtons[t];
                // Empty slots have no event to price.
                if (bn.m_id == -1)
                {
                    bn.m_fillCol = c_insufficientColor;
                    bn.m_enabled = false;
                }
                else if (c_eventTable[bn.m_id].cost <= m_curMoney)
                {
                    bn.m_fillCol = Col4.Null;
                    bn.m_enabled = true;
                }
                else
                {
                    bn.m_fillCol = c_insufficientColor;
                    bn.m_enabled = false;
                }
            }

            // Bonus button is only available when an ad is ready
            if (Platform.OpSys.IsInterstitialLoaded())
            {
                m_viewButtons[3].m_fillCol = Col4.Null;
                m_viewButtons[3].m_enabled = true;
            }
            else
            {
                m_viewButtons[3].m_fillCol = c_insufficientColor;
                m_viewButtons[3].m_enabled = false;
            }
        }

        /// <summary>
        /// Adds six hours of doubled income, capped at a day: 20 hours left plus 6 becomes 24.
        /// </summary>
        public override void creditAdWatch()
        {
            m_adBonusTime += 21600000; // 6 hours
            if (m_adBonusTime > 86400000) // at most 24 hours
                m_adBonusTime = 86400000;
            // Saved at once so the reward survives a restart.
            saveToLocalStorage();
        }

        /// <summary>
        /// Draws back to front: background, title and stats, controls, the stage map, click
        /// effects, then the two modal panels last so they cover everything else.
        /// </summary>
        public override void hudUpdate()
        {
            renderBackground();
            renderTitle();
            renderShips();
            renderSpace();
            renderClick();
            renderPostPhysical();
            renderSettings();
        }

        void renderBackground()
        {
            Eng.m_renderMgr.m_hud.startColorDraw(hudDrawEnum.triangle);
            // The spacing is width divided by c_gridSpacing; lines are offset half a spacing so
            // none sits on the screen edge.
            float spacing = Eng.m_viewportWidth / c_gridSpacing;
            for (int t = 0; t < c_gridSpacing; t++)
            {
                Eng.m_renderMgr.m_hud.addFillRect(new Rect((int)((t + 0.5f) * spacing), 0, 3, Eng.m_viewportHeight), c_gridLineColor);
            }
            // Horizontal lines use the same spacing until they pass the bottom.
            float y = spacing * 0.5f;
            while (y < Eng.m_viewportHeight)
            {
                Eng.m_renderMgr.m_hud.addFillRect(new Rect(0, (int)y, Eng.m_viewportWidth, 3), c_gridLineColor);
                y += spacing;
            }
            // White rules under each stat band, above the view buttons and above the purchase
            // area, plus a white block behind the banner.
            Eng.m_renderMgr.m_hud.addFillRect(new Rect(0, c_statHeight, Eng.m_viewportWidth, 3), Col4.White);
            Eng.m_renderMgr.m_hud.addFillRect(new Rect(0, c_statHeight * 2, Eng.m_viewportWidth, 3), Col4.White);
            Eng.m_renderMgr.m_hud.addFillRect(new Rect(0, m_viewButtonY - 5, Eng.m_viewportWidth, 5), Col4.White);
            Eng.m_renderMgr.m_hud.addFillRect(new Rect(0, m_purchaseButtonY - 5, Eng.m_viewportWidth, 5), Col4.White);
            Eng.m_renderMgr.m_hud.addFillRect(new Rect(0, Eng.m_viewportHeight - Eng.m_bannerHeight - 5, Eng.m_viewportWidth, Eng.m_bannerHeight + 10), Col4.White);
            Eng.m_renderMgr.m_hud.renderColorList();
        }

        /// <summary>
        /// Draws the title, current money, the game date, the PPI figures, the stage progress and
        /// the ad-bonus timer.
        /// </summary>
        void renderTitle()
        {
            Eng.m_renderMgr.m_textMgr.drawText(TextAlign.center, Eng.m_viewportWidth / 2, 0, m_titleFont, Col4.White, "Galactic Clicker");
            Eng.m_renderMgr.m_textMgr.drawText(TextAlign.center, Eng.m_viewportWidth / 2, m_titleFont.fontHeight, m_smallFont, Col4.White, "DalraRo");
            string moneyStr = "$" + bigNumStr(m_curMoney);
            Eng.m_renderMgr.m_textMgr.drawText(TextAlign.center, Eng.m_viewportWidth / 2, c_statHeight + m_smallFont.fontHeight * 1.5f, m_titleFont, Col4.White, moneyStr);

            Eng.m_renderMgr.m_textMgr.drawText(TextAlign.left, c_xIndent, c_statHeight + m_smallFont.fontHeight * 0.25f, m_smallFont, Col4.White, "Year");
            // One year per 60 seconds of play from 1960: 125000 ms of play gives 1962.
            int year = (int)(c_baseYear + m_playTime / c_yearMS);
            string yearName;
            // Years past 9999 get thousands separators, such as 12,345.
            if (year > 9999)
            {
                yearName = String.Format("{0:#,###0}", year);
            }
            else
            {
                yearName = year.ToString();
            }
            // The month comes from the remainder of the year: 125000 % 60000 = 5000, divided by
            // 5000 gives 1, so the date reads "Feb 1962".
            int mo = (int)((m_playTime % c_yearMS) / c_monthMS);
            Eng.m_renderMgr.m_textMgr.drawText(TextAlign.left, c_xIndent, c_statHeight + m_smallFont.fontHeight * 1.25f, m_smallFont, Col4.White, c_months[mo] + " " + yearName);

            // The right edge of the PPI text leaves room for the PPI button in the corner.
            int w = c_statHeight - 8;
            int rx = Eng.m_viewportWidth - w - c_xIndent;
            // Bonus percent per PPI, then current PPI, then in braces the PPI an ascension would
            // add now.
            Eng.m_renderMgr.m_textMgr.drawText(TextAlign.right, rx, c_statHeight + m_smallFont.fontHeight * 0.25f, m_smallFont, Col4.White, "PPI (+" + String.Format("{0:.#}", m_ppiBonus) + "%)");
            string ppi = bigNumStr(m_ppi);
            Eng.m_renderMgr.m_textMgr.drawText(TextAlign.right, rx, c_statHeight + m_smallFont.fontHeight * 1.25f, m_smallFont, Col4.White, ppi);
            string pd = bigNumStr(m_newPpi);
            Eng.m_renderMgr.m_textMgr.drawText(TextAlign.right, rx, c_statHeight + m_smallFont.fontHeight * 2.25f, m_smallFont, Col4.White, "{ +" + pd + " }");
            // Hidden once the final event is bought.
            if (!m_renderFeature.Contains("end_game"))
            {
                // Prints the enum name of the stage, then purchased and total events for it.
                string ps2 = "Stage: " + m_curStage + " (" + m_numPurchasedEvents[(int)m_curStage] + " / " + m_numEvents[(int)m_curStage] + ")";
                Eng.m_renderMgr.m_textMgr.drawText(TextAlign.right, Eng.m_viewportWidth - c_xIndent, c_statHeight * 2 + m_smallFont.fontHeight / 2, m_smallFont, Col4.White, ps2);
            }
            // Splits the bonus time into parts: 3,723,000 ms shows as 1h 2m 3s.
            long secs = m_adBonusTime / 1000 % 60;
            long mins = m_adBonusTime / 60000 % 60;
            long hrs = m_adBonusTime / 3600000;

            Eng.m_renderMgr.m_textMgr.drawText(TextAlign.left, Eng.m_viewportWidth - m_medFont.fontHeight * 3.25f, m_viewButtonY - m_medFont.fontHeight * 1.05f, m_medFont, Col4.White, "X2");
            Eng.m_renderMgr.m_textMgr.drawText(TextAlign.left, Eng.m_viewportWidth - m_medFont.fontHeight * 2.25f, m_viewButtonY - m_smallFont.fontHeight * 1.05f, m_smallFont, Col4.White, hrs.ToString()+"h "+mins.ToString()+"m "+secs.ToString()+"s");
            
        }

        /// <summary>
        /// Draws the control tree and, when a stage-ending event is the only one on offer in the
        /// Events view, a hint under slot 2.
        /// </summary>
        void renderShips()
        {
            // Ship buttons below 'purchase'
            m_viewControls.render();
            // Slots 0, 1 and 3 are hidden in that case, so the hint fills the space below slot 2
            // in the middle column.
            if (m_nextStageEvent && m_viewId == 2)
            {
                int x = m_eventButtons[2].m_rect.x + m_eventButtons[2].m_rect.w / 2;
                float y = m_eventButtons[2].m_rect.y + m_eventButtons[2].m_rect.h + m_smallFont.fontHeight * 1.5f;
                Eng.m_renderMgr.m_textMgr.drawText(TextAlign.center, x, y, m_smallFont, Col4.White, "Purchase this event");
                y += m_smallFont.fontHeight;
                Eng.m_renderMgr.m_textMgr.drawText(TextAlign.center, x, y, m_smallFont, Col4.White, "to move to the next stage");
                y += m_smallFont.fontHeight;
                Eng.m_renderMgr.m_textMgr.drawText(TextAlign.center, x, y, m_smallFont, Col4.White, "of your galactic empire");
                y += m_smallFont.fontHeight;
            }
        }

        void renderSpace()
        {
            switch (m_curStage)
            {
                case c_stage.earth:
                    renderEarth();
                    return;
                case c_stage.system:
                    renderSolSystem();
                    break;
                case c_stage.sector:
                    renderSector();
                    break;
                case c_stage.galaxy:
                    renderGalaxy();
                    break;
            }
        }

        /// <summary>
        /// Each effect rises a quarter of the screen height over its life, sways side to side twice
        /// with a swing growing to 25 pixels, grows from 12.5% to 50% of an eighth of the height,
        /// and fades from full to 20% opacity.
        /// </summary>
        void renderClick()
        {
            for (int i = 0; i < m_clickList.Count; i++)
            {
                float p = m_clickList[i].time / c_clickTime; // Progress: 0..1
                float w = Eng.m_viewportHeight / 8;
                float x = m_clickList[i].mx + mut.sin(p * mut.PI * 2 * 2) * 25 * p;
                float y = m_clickList[i].my - p * w * 2;
                float sc = 0.5f * (0.25f + 0.75f * p);
                float h = w * sc;
                float al = 1 - 0.8f * p;
                Col4 c = new Col4(1, 1, 1, al);

                Eng.m_renderMgr.m_hud.immDrawTexture(anchorEnum.center, x, y, h, h, c, m_click);
            }
        }

        /// <summary>
        /// Draws the ascension panel when open: the explanation, current PPI, PPI gained on
        /// ascending and bonus per PPI, then its buttons on top.
        /// </summary>
        void renderPostPhysical()
        {
            if (!m_ppChoice)
                return;
            float box_w = Eng.m_viewportWidth * 0.8f;
            float box_h = m_smallFont.fontHeight * 17;
            float box_l = Eng.m_viewportWidth * 0.1f;
            float box_t = c_statHeight * 3;
            // The same box that buildPostPhysicalButtons uses to place its buttons.
            Rect rec = new Rect((int)box_l, (int)box_t, (int)box_w, (int)box_h);
            Eng.m_renderMgr.m_hud.immFillRect(rec, Col4.Black);
            Eng.m_renderMgr.m_hud.immDrawThickRect(rec, Col4.White, 3);
            float x = Eng.m_viewportWidth * 0.5f;
            float y = box_t;
            y += m_smallFont.fontHeight / 2;
            Eng.m_renderMgr.m_textMgr.drawText(TextAlign.center, x, y, m_largeFont, Col4.White, "Go Post Physical");
            y += m_largeFont.fontHeight * 1.5f;
            Eng.m_renderMgr.m_textMgr.drawText(TextAlign.center, x, y, m_smallFont, Col4.White, "Leave the physical world and ascend to a post physical state.");
            y += m_smallFont.fontHeight;
            Eng.m_renderMgr.m_textMgr.drawText(TextAlign.center, x, y, m_smallFont, Col4.White, "You will restart at 1960 level technology but you will have a number of");
            y += m_smallFont.fontHeight;
            Eng.m_renderMgr.m_textMgr.drawText(TextAlign.center, x, y, m_smallFont, Col4.White, "Post Physical Intelligences (P.P.I) to look out for your galactic culture - ");
            y += m_smallFont.fontHeight;
            Eng.m_renderMgr.m_textMgr.drawText(TextAlign.center, x, y, m_smallFont, Col4.White, "giving you a permanent production bonus");

            // The figures are centred in a column at 15% of the panel width.
            float bonusX = box_l + box_w * 0.15f;
            float bonusY = y + m_largeFont.fontHeight * 1.5f;
            Eng.m_renderMgr.m_textMgr.drawText(TextAlign.center, bonusX, bonusY, m_smallFont, Col4.White, "Current PPI");
            bonusY += m_smallFont.fontHeight;
            string cs = bigNumStr(m_ppi);
            Eng.m_renderMgr.m_textMgr.drawText(TextAlign.center, bonusX, bonusY, m_smallFont, Col4.White, cs);
            bonusY += m_smallFont.fontHeight * 1.5f;
            Eng.m_renderMgr.m_textMgr.drawText(TextAlign.center, bonusX, bonusY, m_smallFont, Col4.White, "Gained after ascension");
            bonusY += m_smallFont.fontHeight;
            string ds = bigNumStr(m_newPpi);
            Eng.m_renderMgr.m_textMgr.drawText(TextAlign.center, bonusX, bonusY, m_smallFont, Col4.White, ds);
            bonusY += m_smallFont.fontHeight * 1.5f;
            Eng.m_renderMgr.m_textMgr.drawText(TextAlign.center, bonusX, bonusY, m_smallFont, Col4.White, "Bonus per PPI");
            bonusY += m_smallFont.fontHeight;
            Eng.m_renderMgr.m_textMgr.drawText(TextAlign.center, bonusX, bonusY, m_smallFont, Col4.White, $"{m_ppiBonus:.##}%");
            m_ppButtons.render();
        }
        /// <summary>
        /// Draws the settings box and title when open, then its buttons, whose positions come from
        /// buildSettingButtons using the same left edge and top.
        /// </summary>
        void renderSettings()
        {
            if (!m_settingMode)
                return;
            float box_w = Eng.m_viewportWidth * 0.8f;
            float box_h = m_medFont.fontHeight * 10.5f;
            float box_l = Eng.m_viewportWidth * 0.1f;
            float box_t = c_statHeight * 3;
            Rect rec = new Rect((int)box_l, (int)box_t, (int)box_w, (int)box_h);
            Eng.m_renderMgr.m_hud.immFillRect(rec, Col4.Black);
            Eng.m_renderMgr.m_hud.immDrawThickRect(rec, Col4.White, 3);
            float x = Eng.m_viewportWidth * 0.5f;
            float y = box_t;
            y += m_smallFont.fontHeight / 2;
            Eng.m_renderMgr.m_textMgr.drawText(TextAlign.center, x, y, m_largeFont, Col4.White, "Settings");
            y += m_largeFont.fontHeight * 1.5f;
            m_settingButtons.render();
        }
        /// <summary>
        /// Routes a press to the open panel, otherwise to the root group; a press that hits no
        /// control earns money instead.
        /// </summary>
        public override void leftMouseButtonDown(int mx, int my, bool bShiftDown)
        {
            // Open panels capture all input, so nothing behind them can be pressed.
            if (m_ppChoice)
            {
                m_ppButtons.leftMouseButtonDown(mx, my, bShiftDown);
                return;
            }
            if (m_settingMode)
            {
                m_settingButtons.leftMouseButtonDown(mx, my, bShiftDown);
                return;
            }
            // Returns the control that was hit, or null when the press misses every control.
            Cntl cb = m_viewControls.leftMouseButtonDown(mx, my, bShiftDown);
            // If no button was hit, the click earns a quarter of a second's production
            if (cb != null)
            {
                return;
            }
            double dps = 0;
            // DPS
            for (int t = 0; t < c_shipTable.Length; t++)
                dps += m_shipDPS[t];
            // A quarter of the per-second rate: 240 per second gives 60 per click, or 120 with the
            // ad bonus.
            double tot = dps * 0.25;
            if (m_adBonusTime > 0)
                tot *= 2;
            // Only spendable money grows; m_totalMoney, and so m_newPpi, counts production from
            // update alone.
            m_curMoney += tot;
            // Starts a rising sprite where the press landed.
            m_clickList.Add(new clickEntry(mx, my));
        }
        /// <summary>
        /// Uses the same routing as the press, so hold and release reach the group that received it
        /// unless a panel opened in between.
        /// </summary>
        public override void leftMouseButtonHold(int mx, int my)
        {
            if (m_ppChoice)
            {
                m_ppButtons.leftMouseButtonHold(mx, my);
                return;
            }
            if (m_settingMode)
            {
                m_settingButtons.leftMouseButtonHold(mx, my);
                return;
            }
            m_viewControls.leftMouseButtonHold(mx, my);
        }
        public override void leftMouseButtonUp(int mx, int my)
        {
            if (m_ppChoice)
            {
                m_ppButtons.leftMouseButtonUp(mx, my);
                return;
            }
            if (m_settingMode)
            {
                m_settingButtons.leftMouseButtonUp(mx, my);
                return;
            }
            m_viewControls.leftMouseButtonUp(mx, my);
        }

        /// <summary>
        /// Price of m_buyAmount more ships: the sum over k of baseCost * (1 + exponent/100)^(count
        /// + k), for k from 0 to m_buyAmount - 1; a buy amount of 0 gives 0.
        /// </summary>
        double calculateCost(int sid)
        {
            double tot = 0;
            for (int t = 0; t < m_buyAmount; t++)
            {
                double cost = 1 + c_shipTable[sid].exponent / 100.0;
                // With the Scout (base 4, exponent 7) at count 10, one more costs 4 * 1.07^10,
                // about 7.87; ten bought from zero cost about 55.3 together.
                cost = Math.Pow(cost, m_shipCounts[sid] + t);
                cost *= c_shipTable[sid].baseCost;
                tot += cost;
            }
            return tot;
        }

        /// <summary>
        /// Recomputes one ship's level, level multiplier and rate, and as a side effect m_ppiBonus:
        /// rate = count * dps * event multipliers * (1 + m_ppi * m_ppiBonus / 100) * level
        /// multiplier.
        /// </summary>
        void calculateDPS(int sid)
        {
            // Level multiplier upgrade
            m_shipLevelMult[sid] = 1;
            int t;
            // Walks the thresholds in row sid*2 while the count meets them, multiplying in row
            // sid*2+1; the thresholds must rise or the walk stops early. At 60 ships 25 and 50 are
            // met, so the multiplier is 4 and the level index t - 1 is 1.
            for (t = 0; (t < c_shipLevels.GetLength(1) && c_shipLevels[sid * 2, t] <= m_shipCounts[sid]); t++)
            {
                m_shipLevelMult[sid] *= c_shipLevels[sid * 2 + 1, t];
            }
            // Update current level
            m_shipLevel[sid] = t - 1;

            // Update the ppi bonus
            m_ppiBonus = c_basePPIBonus; 
            // m_ppiBonus restarts from c_basePPIBonus just above and gains the type-13 amounts in
            // the loop below, so every call leaves it at the same value for the same purchases.
            m_shipDPS[sid] = m_shipCounts[sid] * c_shipTable[sid].dps;
            double eventMult = 1;

            for (t = 0; t < c_eventTable.Length; t++)
            {
                if (m_eventPurchased[t])
                {
                    // Type 12 and the matching ship id multiply together: with NASA (x2) and
                    // Fusion Reactor (x2) bought, the Scout's event multiplier is 4.
                    if (c_eventTable[t].type == 12 /* DPS */ || c_eventTable[t].type == sid)
                        eventMult *= c_eventTable[t].amount;
                    if (c_eventTable[t].type == 13)
                        m_ppiBonus += c_eventTable[t].amount;
                }
            }
            m_shipDPS[sid] *= eventMult;

            // With 10 PPI and a 2% bonus per PPI, production is multiplied by 1.2.
            double ascendMult = 1 + (m_ppi * m_ppiBonus / 100);
            m_shipDPS[sid] *= ascendMult;

            // Example: 30 Scouts at 1 each, with that x4 event multiplier, no PPI and the x2 of
            // the first level, give 240 per second.
            m_shipDPS[sid] *= m_shipLevelMult[sid];
        }
        /// <summary>
        /// Formats money: below a million as a whole number with separators, then as a value from 1
        /// to under 1000 with up to two decimals and a named scale, and past the named scales in E
        /// notation.
        /// </summary>
        string bigNumStr(double num)
        {
            double digits = Math.Log10(num); // 1e6 -> 6
            // Zero gives a log of negative infinity and lands here too, printing 0.
            if (digits < 6)
                return String.Format("{0:#,###0}",Math.Floor(num));
            // Index of the scale name: 2.5e7 has about 7.4 digits, giving c 0, zeroes 6 and "25
            // million"; 1.5e9 gives c 1 and "1.5 billion".
            int c = (int)(Math.Floor((digits - 6) / 3));
            double zeroes = c * 3 + 6;
            double preDigit = digits - zeroes;
            double preDigitNum = Math.Pow(10.0, preDigit);
            string outNum;
            // Past the last name, from about 1e102 up, the number prints as mantissa, "E" and the
            // power, such as "3.5E102".
            if (c < c_moneyAmounts.Length)
                outNum = String.Format("{0:.##}", preDigitNum) + " " + c_moneyAmounts[c].name;
            else
                outNum = String.Format("{0:.##}", preDigitNum) + "E" + zeroes;
            return outNum;
        }
        /// <summary>
        /// Rewrites the three labels of one ship's button from its count, level, price and rate.
        /// </summary>
        void updateShipButtonText(int sid)
        {
            CntlButton bn = m_shipButtons[sid];
            string name = String.Format("{0:#,###0}", m_shipCounts[sid]) + " " + c_shipTable[sid].name;
            // Any count other than one, zero included, gets a plural "s".
            if (m_shipCounts[sid] != 1)
                name += "s";
            // The displayed level is the index plus one, so 0 to 24 ships show L0 and 25 ships
            // show L1.
            name += " L" + (m_shipLevel[sid] + 1);
            bn.m_extraText[0].m_text = name;
            string cost = "$" + bigNumStr(m_shipCost[sid]);
            bn.m_extraText[1].m_text = cost;
            string dps;
            if (m_showLevel)
            {
                // Shows the next threshold and its multiplier: at level index 1 (60 ships) it
                // reads "L3 at 100 (x 2)"; at the last index it reads "Max level".
                if (m_shipLevel[sid] + 1 < c_shipLevels.GetLength(1))
                    dps = "L" + (m_shipLevel[sid] + 2) + " at " + String.Format("{0:#,###0}", c_shipLevels[sid * 2, m_shipLevel[sid] + 1]) + " (x " + c_shipLevels[sid * 2 + 1, m_shipLevel[sid] + 1] + ")";
                else
                    dps = "Max level";
                bn.m_extraText[2].m_text = dps;
            }
            else
            {
                dps = bigNumStr(m_shipDPS[sid]) + " /s";
                bn.m_extraText[2].m_text = dps;
            }
        }
        /// <summary>
        /// Fills the event slots in table order with unbought events up to the current stage,
        /// putting a stage's final event alone in slot 2, and hides the slots left over.
        /// </summary>
        void updateEventButtonText()
        {
            m_nextStageEvent = false;
            int p = 0;
            // Stops once six slots are filled, the table ends, or an event beyond the current
            // stage is reached.
            for (int t = 0; (p < c_numEventButtons) && t < c_eventTable.Length && c_eventTable[t].stage <= m_curStage; t++)
            {
                if (m_eventPurchased[t])
                {
                    continue; // Consumed event
                }
                // The final event is reached only after every earlier event of the reached stages
                // has been skipped as bought or placed in a slot.
                if (t == m_finalEventInStage[(int)(m_curStage)])
                { // The last event of a stage is shown on its own
                    // If other events already occupy slots, the final event waits until they are
                    // bought.
                    if (p > 0) 
                        break;
                    // Slots 0 and 1 are emptied and the event goes into slot 2; the next event
                    // belongs to a later stage, so the loop ends right after.
                    m_eventButtons[0].m_visible = false;
                    m_eventButtons[0].m_id = -1;
                    m_eventButtons[1].m_visible = false;
                    m_eventButtons[1].m_id = -1;
                    p = 2; // Skip past two buttons but retain memory
                    m_nextStageEvent = true;
                }
                CntlButton bn = m_eventButtons[p];
                bn.m_extraText[0].m_text = c_eventTable[t].name;
                // A type below the ship count names a ship, 12 means all production and 13 a PPI
                // bonus; the third label describes the effect accordingly.
                bn.m_extraText[1].m_text = "$" + bigNumStr(c_eventTable[t].cost);
                // Ship, production or PPI description
                if (c_eventTable[t].type < c_shipTable.Length)
                {
                    // With type 0 and amount 2 the label reads "Scout x2".
                    string sn = c_shipTable[c_eventTable[t].type].name;
                    float am = c_eventTable[t].amount;
                    bn.m_extraText[2].m_text = sn + " x" + am;
                }
                else if (c_eventTable[t].type == 12)
                {
                    float am = c_eventTable[t].amount;
                    bn.m_extraText[2].m_text = "Production x" + am;
                }
                else if (c_eventTable[t].type == 13)
                {
                    float am = c_eventTable[t].amount;
                    bn.m_extraText[2].m_text = "PPI +" + $"{am:.##}" + "%";
                }
                // The "!" marks events that change the map.
                if (c_eventTable[t].draw != null)
                {
                    bn.m_extraText[3].m_text = "!";
                }
                else
                {
                    bn.m_extraText[3].m_text = null;
                }
                bn.m_visible = true;
                // The slot's id becomes the event index that purchaseEventButtonResponse and
                // colorButtons read.
                bn.m_id = t;
                p++;
            }
            // Blank out more buttons
            for (int t = p; t < c_numEventButtons; t++)
            {
                // Leftover slots get id -1 so colorButtons disables them.
                CntlButton bn = m_eventButtons[t];
                bn.m_visible = false;
                bn.m_id = -1;
            }
        }

        void softReset()
        {
            reset(false);
            saveToLocalStorage();
        }

        /// <summary>
        /// Rebuilds a new game: ship arrays, event flags, features, money, stage and counters; hard
        /// also zeroes play time and PPI, while soft adds the pending PPI to m_ppi and keeps the
        /// play time.
        /// </summary>
        void reset(bool hard)
        {
            m_shipCounts = new int[c_shipTable.Length];
            m_shipLevel = new int[c_shipTable.Length];
            m_shipLevelMult = new double[c_shipTable.Length];
            m_shipDPS = new double[c_shipTable.Length];
            m_shipCost = new double[c_shipTable.Length];
            for (int t = 0; t < c_shipTable.Length; t++)
            {
                m_shipCounts[t] = 0;
                // -1 means below the first level threshold.
                m_shipLevel[t] = -1;
                m_shipLevelMult[t] = 1;
                m_shipDPS[t] = 0;
                // Price of one ship at zero count; the buyAmount call below replaces it with the
                // batch price.
                m_shipCost[t] = c_shipTable[t].baseCost;
            }

            // New arrays rather than cleared ones, so nothing from the old game survives.
            m_eventPurchased = new bool[c_eventTable.Length];
            m_renderFeature = new HashSet<string>();
            DateTime now = DateTime.Now;
            // Elapsed time restarts from now, so the next update credits no production for time
            // before the reset.
            m_lastUpdateMS = now.Ticks / TimeSpan.TicksPerMillisecond;
            // Starting money equals the first ship's base cost, 4, enough for exactly one Scout.
            m_curMoney = c_shipTable[0].baseCost;
            // Lifetime earnings restart, so m_newPpi drops back until production builds it again.
            m_totalMoney = m_curMoney;
            // Reset your post physical intelligences
            if (hard)
            {
                m_playTime = 0;
                m_ppi = 0;
                m_lastAscend = -1;
            }
            else
            {
                // Must come before m_newPpi is zeroed below, or the pending PPI would be lost.
                m_ppi += m_newPpi;
                m_lastAscend = m_playTime;
            }
            m_newPpi = 0;
            m_ppiBonus = c_basePPIBonus;

            m_curStage = c_stage.earth;
            m_totalEventsPurchased = 0;
            m_numPurchasedEvents = new int[(int)c_stage.numStages];
            for (int t = 0; t < m_numEvents.Length; t++)
                m_numPurchasedEvents[t] = 0;
            // Returns to single purchases and re-prices every ship; it needs the new count arrays
            // made above.
            buyAmount(m_buyOneButton);
            // Rates are recomputed with the new m_ppi, so an ascension raises production from the
            // first ship bought.
            for (int t = 0; t < c_shipTable.Length; t++)
            {
                calculateDPS(t);
                m_shipCost[t] = calculateCost(t);
                updateShipButtonText(t);
            }
            // With no events bought, this shows the first Earth events.
            updateEventButtonText();
        }

        /// <summary>
        /// A power of ten and its scale name; bigNumStr picks entries by position, entry c naming
        /// 10 to the power 6 + 3c, and does not read zeroes.
        /// </summary>
        public struct moneyNames
        {
            public int zeroes;
            public string name;
            public moneyNames(int _zeroes, string _name)
            {
                zeroes = _zeroes; 
                name = _name;
            }
        }
        /// <summary>
        /// Only the first two rows keep the numbers given here; buildTable overwrites price, growth
        /// and rate of rows 2 onward and keeps their names and images. Ship ids, button order and
        /// saved counts all follow this order, and event types 0 to 11 refer to these indexes.
        /// </summary>
        public static shipTable[] c_shipTable = new shipTable[]{ 
            new shipTable("Scout", "human_scout_4", 4, 7, 1),
            new shipTable("Fighter", "human_fighter_4", 60, 12, 8), 
            new shipTable("Corvette", "human_corvette_4", 1, 0, 1), 
            new shipTable("Escort", "human_escort_4", 1, 0, 1), 
            new shipTable("Gunship", "human_gunship_4", 1, 0, 1), 
            new shipTable("Frigate", "human_frigate_4", 1, 0, 1), 
            new shipTable("Cruiser", "human_cruiser_4", 1, 0, 1), 
            new shipTable("Warship", "human_warship_4", 1, 0, 1), 
            new shipTable("Destroyer", "human_destroyer_4", 1, 0, 1), 
            new shipTable("Battleship", "human_battleship_4", 1, 0, 1), 
            new shipTable("Carrier", "human_carrier_4", 1, 0, 1), 
            new shipTable("Dreadnought", "human_dreadnought_4", 1, 0, 1)
        };
        // Per ship: a row of counts needed for each level, then a row of the multiplier each level gives
        public static int[,] c_shipLevels = new int[,] {
            { 25, 50, 100, 200, 300, 400, 500, 600, 700, 800, 900, 1000, 1100, 1200, 1300, 1400, 1500, 1600, 1700, 1800, 1900, 2000, 2100, 2200, 2300, 2400, 2500, 2600, 2700, 2800, 2900, 3000 },
            { 2, 2, 2, 2, 2, 2, 3, 2, 2, 2, 2, 5, 2, 2, 2, 2, 3, 2, 2, 2, 2, 3, 2, 2, 2, 2, 3, 2, 2, 2, 2, 4 },
            { 25, 50, 100, 200, 300, 400, 500, 600, 700, 800, 900, 1000, 1100, 1200, 1300, 1400, 1500, 1600, 1700, 1800, 1900, 2000, 2100, 2200, 2300, 2400, 2500, 2600, 2700, 2800, 2900, 3000 },
            { 2, 2, 2, 2, 2, 2, 3, 2, 2, 2, 2, 5, 2, 2, 2, 2, 3, 2, 2, 2, 2, 3, 2, 2, 2, 2, 3, 2, 2, 2, 2, 4 },
            { 25, 50, 100, 200, 300, 400, 500, 600, 700, 800, 900, 1000, 1100, 1200, 1300, 1400, 1500, 1600, 1700, 1800, 1900, 2000, 2100, 2200, 2300, 2400, 2500, 2600, 2700, 2800, 2900, 3000 },
            { 2, 2, 2, 2, 2, 2, 3, 2, 2, 2, 2, 5, 2, 2, 2, 2, 3, 2, 2, 2, 2, 3, 2, 2, 2, 2, 3, 2, 2, 2, 2, 4 },
            { 25, 50, 100, 200, 300, 400, 500, 600, 700, 800, 900, 1000, 1100, 1200, 1300, 1400, 1500, 1600, 1700, 1800, 1900, 2000, 2100, 2200, 2300, 2400, 2500, 2600, 2700, 2800, 2900, 3000 },
            { 2, 2, 2, 2, 2, 2, 3, 2, 2, 2, 2, 5, 2, 2, 2, 2, 3, 2, 2, 2, 2, 3, 2, 2, 2, 2, 3, 2, 2, 2, 2, 4 },
            { 25, 50, 100, 200, 300, 400, 500, 600, 700, 800, 900, 1000, 1100, 1200, 1300, 1400, 1500, 1600, 1700, 1800, 1900, 2000, 2100, 2200, 2300, 2400, 2500, 2600, 2700, 2800, 2900, 3000 },
            { 2, 2, 2, 2, 2, 2, 3, 2, 2, 2, 2, 5, 2, 2, 2, 2, 3, 2, 2, 2, 2, 3, 2, 2, 2, 2, 3, 2, 2, 2, 2, 4 },
            { 25, 50, 100, 200, 300, 400, 500, 600, 700, 800, 900, 1000, 1100, 1200, 1300, 1400, 1500, 1600, 1700, 1800, 1900, 2000, 2100, 2200, 2300, 2400, 2500, 2600, 2700, 2800, 2900, 3000 },
            { 2, 2, 2, 2, 2, 2, 3, 2, 2, 2, 2, 5, 2, 2, 2, 2, 3, 2, 2, 2, 2, 3, 2, 2, 2, 2, 3, 2, 2, 2, 2, 4 },
            { 25, 50, 100, 200, 300, 400, 500, 600, 700, 800, 900, 1000, 1100, 1200, 1300, 1400, 1500, 1600, 1700, 1800, 1900, 2000, 2100, 2200, 2300, 2400, 2500, 2600, 2700, 2800, 2900, 3000 },
            { 2, 2, 2, 2, 2, 2, 3, 2, 2, 2, 2, 5, 2, 2, 2, 2, 3, 2, 2, 2, 2, 3, 2, 2, 2, 2, 3, 2, 2, 2, 2, 4 },
            { 25, 50, 100, 200, 300, 400, 500, 600, 700, 800, 900, 1000, 1100, 1200, 1300, 1400, 1500, 1600, 1700, 1800, 1900, 2000, 2100, 2200, 2300, 2400, 2500, 2600, 2700, 2800, 2900, 3000 },
            { 2, 2, 2, 2, 2, 2, 3, 2, 2, 2, 2, 5, 2, 2, 2, 2, 3, 2, 2, 2, 2, 3, 2, 2, 2, 2, 3, 2, 2, 2, 2, 4 },
            { 25, 50, 100, 200, 300, 400, 500, 600, 700, 800, 900, 1000, 1100, 1200, 1300, 1400, 1500, 1600, 1700, 1800, 1900, 2000, 2100, 2200, 2300, 2400, 2500, 2600, 2700, 2800, 2900, 3000 },
            { 2, 2, 2, 2, 2, 2, 3, 2, 2, 2, 2, 5, 2, 2, 2, 2, 3, 2, 2, 2, 2, 3, 2, 2, 2, 2, 3, 2, 2, 2, 2, 4 },
            { 25, 50, 100, 200, 300, 400, 500, 600, 700, 800, 900, 1000, 1100, 1200, 1300, 1400, 1500, 1600, 1700, 1800, 1900, 2000, 2100, 2200, 2300, 2400, 2500, 2600, 2700, 2800, 2900, 3000 },
            { 2, 2, 2, 2, 2, 2, 3, 2, 2, 2, 2, 5, 2, 2, 2, 2, 3, 2, 2, 2, 2, 3, 2, 2, 2, 2, 3, 2, 2, 2, 2, 4 },
            { 25, 50, 100, 200, 300, 400, 500, 600, 700, 800, 900, 1000, 1100, 1200, 1300, 1400, 1500, 1600, 1700, 1800, 1900, 2000, 2100, 2200, 2300, 2400, 2500, 2600, 2700, 2800, 2900, 3000 },
            { 2, 2, 2, 2, 2, 2, 3, 2, 2, 2, 2, 5, 2, 2, 2, 2, 3, 2, 2, 2, 2, 3, 2, 2, 2, 2, 3, 2, 2, 2, 2, 4 },
            { 25, 50, 100, 200, 300, 400, 500, 600, 700, 800, 900, 1000, 1100, 1200, 1300, 1400, 1500, 1600, 1700, 1800, 1900, 2000, 2100, 2200, 2300, 2400, 2500, 2600, 2700, 2800, 2900, 3000 },
            { 2, 2, 2, 2, 2, 2, 3, 2, 2, 2, 2, 5, 2, 2, 2, 2, 3, 2, 2, 2, 2, 3, 2, 2, 2, 2, 3, 2, 2, 2, 2, 4 }
        };
        // Type 0-11 is the ship the multiplier applies to, 12 is all ships, 13 is the PPI bonus
        // Draw names a render feature switched on by the event, or null
        public static growthEvent[] c_eventTable = new growthEvent[]{
        /* Moon events */
        new growthEvent(c_stage.earth, "NASA", 0, 2f, 2e5, "nasa", "Form the first space agency"),
        new growthEvent(c_stage.earth, "Moon landing", 0, 4, 5e5, "moon_flag","It happened - really"),
        new growthEvent(c_stage.earth, "Fusion Reactor", 12, 2, 7.5e5, null, "Wide-spread fusion reactors"),
        new growthEvent(c_stage.earth, "Ion drive", 0, 3, 2e6, null,"Ion drive technology"),
        new growthEvent(c_stage.earth, "Space telescope", 1, 4, 4.5e6, "earth_tele","Now you can view the stars better than ever"),
        new growthEvent(c_stage.earth, "Laser cannon", 2, 2, 1e7, null, "Mankind's first weapon in space - Congrats!"),
        new growthEvent(c_stage.earth, "Fusion Drive", 1, 6, 2.5e7, null, "xxx"),
        new growthEvent(c_stage.earth, "Lunar colony", 2, 4, 8e8, "moon_colony","xxx"),
        new growthEvent(c_stage.earth, "Singularity plant", 12, 2.0f, 2e9, null,"xxx"),
        new growthEvent(c_stage.earth, "Advanced AI", 13, 0.2f, 4e9, null, "xxx"),
        new growthEvent(c_stage.earth, "Ion cannon", 3, 2, 7.5e9, null, "xxx"),
        new growthEvent(c_stage.earth, "Space elevator", 12, 8, 1e10, null,"Sending items into orbit is cheaper than ever, now you're ready to colonize the solar system"),

        /* Solar events */
        new growthEvent(c_stage.system, "Mars colony", 12, 2, 2.5e10, "mars_colony","xxx"),
        new growthEvent(c_stage.system, "Domed cities", 3, 11, 5e10, null,"xxx"),
        new growthEvent(c_stage.system, "Solar sails", 3, 18, 8.5e10, null,"xxx"),
        new growthEvent(c_stage.system, "Space stations", 0, 10, 2.1e11, "space_stations","xxx"),
        new growthEvent(c_stage.system, "Areography", 1, 8, 7.5e11, null,"xxx"),
        new growthEvent(c_stage.system, "Laser battery", 2, 9, 1e12, null,"xxx"),
        new growthEvent(c_stage.system, "Ramscoop", 3, 10, 4.5e12, null,"xxx"),
        new growthEvent(c_stage.system, "Deflectors", 4, 41, 1e13, null,"xxx"),
        new growthEvent(c_stage.system, "Mars terraform", 12, 2f, 3.5e13, null,"xxx"),
        new growthEvent(c_stage.system, "Ceres colony", 0, 10, 8e13, "ceres_colony","xxx"),
        new growthEvent(c_stage.system, "AI virus", 13, 4f, 2e14, null,"xxx"),
        new growthEvent(c_stage.system, "Ceramic armor", 1, 13, 7e14, null,"xxx"),
        new growthEvent(c_stage.system, "Kinetic accelerator", 1, 8, 1.5e15, null, "xxx"),
        new growthEvent(c_stage.system, "Magnetic shields", 0, 7, 3e15, null,"xxx"),
        new growthEvent(c_stage.system, "Stasis field", 2, 17, 9e15, null,"xxx"),
        new growthEvent(c_stage.system, "Epstein drive", 8, 8, 3e16, null,"xxx"),
        new growthEvent(c_stage.system, "Auto-minefield", 3, 8, 7.5e16, null,"xxx"),
        new growthEvent(c_stage.system, "Venus colony", 12, 4f, 1e17, null,"xxx"),
        new growthEvent(c_stage.system, "EMP generator", 0, 8, 1.5e17, null,"xxx"),
        new growthEvent(c_stage.system, "Adaptive targeting", 1, 7, 6e17, null,"xxx"),
        new growthEvent(c_stage.system, "Matrix shield", 2, 16, 2e18, null,"xxx"),
        new growthEvent(c_stage.system, "Stanford torus", 3, 5, 5.5e18, "stanford_torus","xxx"),
        new growthEvent(c_stage.system, "Mind interface", 13, 0.2f, 2e19, null,"xxx"),
        new growthEvent(c_stage.system, "Mercury colony", 12, 2f, 4e19, null,"xxx"),
        new growthEvent(c_stage.system, "Shipyards", 0, 5, 6e19, null,"xxx"),
        new growthEvent(c_stage.system, "Mars rebellion", 1, 15, 8e19, null,"xxx"),
        new growthEvent(c_stage.system, "He3 cooling mesh", 2, 19, 1.5e20, null,"xxx"),
        new growthEvent(c_stage.system, "Inertial field", 3, 10, 2e20, null,"xxx"),
        new growthEvent(c_stage.system, "Galactic scope", 0, 15, 4e21, "galactic_scope","xxx"),
        new growthEvent(c_stage.system, "Reflective shields", 4, 17, 8e21, null, "xxx"),
        new growthEvent(c_stage.system, "Jupiter farming", 5, 19, 3.5e22, "jupiter_farming","xxx"),
        new growthEvent(c_stage.system, "Holo emitters", 6, 11, 4e22, null,"xxx"),
        new growthEvent(c_stage.system, "Venus Terraform", 12, 2, 9.5e22, null,"xxx"),
        new growthEvent(c_stage.system, "Virtual space", 13, 2, 3.5e23, null,"xxx"),
        new growthEvent(c_stage.system, "Ram field", 1, 12, 4.5e23, null,"xxx"),
        new growthEvent(c_stage.system, "Engine focus", 2, 7, 5.5e23, null,"xxx"),
        new growthEvent(c_stage.system, "Space pirates!", 9, 9, 1.5e24, null,"xxx"),
        new growthEvent(c_stage.system, "Europa colony", 12, 2, 7e24, null,"xxx"),
        new growthEvent(c_stage.system, "Worker drones", 4, 13, 2.5e25, null,"xxx"),
        new growthEvent(c_stage.system, "Solar amplifier", 5, 17, 6.5e25, "solar_amplifier","xxx"),
        new growthEvent(c_stage.system, "Blasters", 6, 2, 9.5e25, null,"xxx"),
        new growthEvent(c_stage.system, "Proton cannon", 7, 7, 1e26, null,"xxx"),
        new growthEvent(c_stage.system, "Cryostasis", 8, 15, 4.5e26, null,"xxx"),
        new growthEvent(c_stage.system, "Luna independence", 9, 11, 6e26, null,"xxx"),
        new growthEvent(c_stage.system, "Generation ship", 10, 5, 7e26, "gen_ship","xxx"),
        new growthEvent(c_stage.system, "Autonomous agents", 13, 2, 9.5e26, null,"xxx"),
        new growthEvent(c_stage.system, "Tractor Beam", 4, 15, 1e27, null,"xxx"),
        new growthEvent(c_stage.system, "Anti-proton beam", 4, 7, 3.5e27, null,"xxx"),
        new growthEvent(c_stage.system, "Gravi-pneumatics", 5, 12, 8.5e27, null,"xxx"),
        new growthEvent(c_stage.system, "Counter-earth", 5, 21, 2.5e28, "counter_earth","xxx"),
        new growthEvent(c_stage.system, "Weaponized drones", 6, 13, 6.5e28, null,"xxx"),
        new growthEvent(c_stage.system, "Pico-masers", 6, 33, 1e29, null,"xxx"),
        new growthEvent(c_stage.system, "Solar government", 7, 17, 5e29, null,"xxx"),
        new growthEvent(c_stage.system, "Lambda vortex", 7, 21, 7.5e29, null,"xxx"),
        new growthEvent(c_stage.system, "Leap drive", 12, 31, 1e30, null,"The Leap drive leverages quantum leap principles on a macro scale to travel instantaneously between two points"),

        /* Sector events */
        new growthEvent(c_stage.sector, "Maelstrom", 12, 3, 2.5e31, "maelstrom","xxx"),
        new growthEvent(c_stage.sector, "Gas giant factories", 0, 2, 6.5e31, null,"xxx"),
        new growthEvent(c_stage.sector, "Decision trees", 13, 2, 1.5e32, null,"xxx"),
        new growthEvent(c_stage.sector, "Auto targeting", 2, 7, 3.5e32, null,"xxx"),
        new growthEvent(c_stage.sector, "Cloaking field", 3, 5, 6.5e32, null,"xxx"),
        new growthEvent(c_stage.sector, "Astrogation", 0, 3, 8.5e32, null,"xxx"),
        new growthEvent(c_stage.sector, "Graviton hammer", 1, 7, 1.5e33, null,"xxx"),
        new growthEvent(c_stage.sector, "Ansible", 2, 4, 4.5e33, null,"xxx"),
        new growthEvent(c_stage.sector, "Clarke ring", 3, 3, 1e34, null,"xxx"),
        new growthEvent(c_stage.sector, "Extra-solar colony", 12, 2.0f, 3.5e34, "first_colony","xxx"),
        new growthEvent(c_stage.sector, "Predictive shields", 12, 3, 7.5e34, null,"xxx"),
        new growthEvent(c_stage.sector, "Genetic AI", 13, 1.5f, 2e35, null,"xxx"),
        new growthEvent(c_stage.sector, "Grey goo", 8, 7, 3.5e35, null,"xxx"),
        new growthEvent(c_stage.sector, "Proton battery", 9, 4, 6e35, null,"xxx"),
        new growthEvent(c_stage.sector, "Megascale engines", 10, 5, 8e35, null,"xxx"),
        new growthEvent(c_stage.sector, "Alien probe", 11, 3, 1.5e36, "alien_probe","xxx"),
        new growthEvent(c_stage.sector, "Computronium", 13, 1, 2.5e36, null,"xxx"),
        new growthEvent(c_stage.sector, "Longetivity", 12, 3, 3.5e36, null,"xxx"),
        new growthEvent(c_stage.sector, "Quark cannon", 4, 3, 4e36, null,"xxx"),
        new growthEvent(c_stage.sector, "Espers", 5, 4, 5.5e36, null,"xxx"),
        new growthEvent(c_stage.sector, "Slipspace scanners", 6, 3, 8.5e36, null,"xxx"),
        new growthEvent(c_stage.sector, "Hyperspace bypass", 7, 4, 2e37, "bypass","xxx"),
        new growthEvent(c_stage.sector, "Robots!", 12, 3f, 6.5e37, null,"xxx"),
        new growthEvent(c_stage.sector, "Helioforming", 4, 2, 1e38, null,"xxx"),
        new growthEvent(c_stage.sector, "Displacement field", 4, 3, 2.5e38, null,"xxx"),
        new growthEvent(c_stage.sector, "Stellar engine", 5, 2, 5.5e38, null,"xxx"),
        new growthEvent(c_stage.sector, "Auxons", 5, 4, 1e39, null,"xxx"),
        new growthEvent(c_stage.sector, "Micromissile array", 6, 2, 3e39, null,"xxx"),
        new growthEvent(c_stage.sector, "Bernal sphere", 6, 3, 7.5e39, null,"xxx"),
        new growthEvent(c_stage.sector, "Graviton shields", 7, 5, 9.5e39, null,"xxx"),
        new growthEvent(c_stage.sector, "Molecular quine", 8, 11, 2e40, null,"xxx"),
        new growthEvent(c_stage.sector, "Androids", 12, 2, 7.5e40, null,"xxx"),
        new growthEvent(c_stage.sector, "Quantum computer", 13, 2, 1.5e41, null,"xxx"),
        new growthEvent(c_stage.sector, "Shkadov thruster", 0, 3, 4e41, null,"xxx"),
        new growthEvent(c_stage.sector, "Absorption array", 1, 5, 9.5e41, null,"xxx"),
        new growthEvent(c_stage.sector, "Dark matter station", 2, 6, 2e42, "dark_matter","xxx"),
        new growthEvent(c_stage.sector, "O'Neill cylinder", 3, 3, 6.5e42, null,"xxx"),
        new growthEvent(c_stage.sector, "Fabricators", 12, 5, 1e43, null,"xxx"),
        new growthEvent(c_stage.sector, "Space fountain", 4, 5, 2.5e43, null,"xxx"),
        new growthEvent(c_stage.sector, "Failed alien colony", 5, 4, 7.5e43, "alien_colony","xxx"),
        new growthEvent(c_stage.sector, "Singularity drive", 6, 3, 2e44, null,"xxx"),
        new growthEvent(c_stage.sector, "Starwisp", 7, 2, 4.5e44, null,"xxx"),
        new growthEvent(c_stage.sector, "Nanotech", 12, 4, 8.5e44, null,"xxx"),
        new growthEvent(c_stage.sector, "Xenology", 8, 3, 2.5e44, null,"xxx"),
        new growthEvent(c_stage.sector, "Antimatter torpedo", 9, 6, 8e44, null,"xxx"),
        new growthEvent(c_stage.sector, "Organic computing", 13, 1.2f, 1.5e45, null, "xxx"),
        new growthEvent(c_stage.sector, "Muon gun", 11, 7, 3.5e45, null,"xxx"),
        new growthEvent(c_stage.sector, "Antimatter generators", 12, 2, 8e45, null,"xxx"),
        new growthEvent(c_stage.sector, "FTL transistors", 13, 5, 1e46, null,"xxx"),
        new growthEvent(c_stage.sector, "Topopolis", 0, 3, 5.5e46, null,"xxx"),
        new growthEvent(c_stage.sector, "Gravimetric impulse", 1, 6, 1.5e47, null,"xxx"),
        new growthEvent(c_stage.sector, "Replicators", 12, 4, 2.5e47, null,"xxx"),
        new growthEvent(c_stage.sector, "Jupiter brain", 2, 5, 4.5e47, null,"xxx"),
        new growthEvent(c_stage.sector, "Von Neumann AI", 13, 6, 8e47, null,"xxx"),
        new growthEvent(c_stage.sector, "Fixed leap paths", 3, 3, 2.5e48, "leap_paths","xxx"),
        new growthEvent(c_stage.sector, "Synthetic biology", 12, 2, 4.5e48, null,"xxx"),
        new growthEvent(c_stage.sector, "Power armor", 12, 4, 7e48, null,"xxx"),
        new growthEvent(c_stage.sector, "VN probes", 8, 5, 1.5e49, null,"xxx"),
        new growthEvent(c_stage.sector, "Plasma bolt", 9, 3, 6e49, null,"xxx"),
        new growthEvent(c_stage.sector, "Bio-implants", 10, 6, 9.5e49, null,"xxx"),
        new growthEvent(c_stage.sector, "Neutronium screen", 11, 5, 2.5e50, null,"xxx"),
        new growthEvent(c_stage.sector, "Hoverboards", 12, 3, 5.5e50, null,"xxx"),
        new growthEvent(c_stage.sector, "Sector commerce", 4, 4, 1e51, "sector_commerce","xxx"),
        new growthEvent(c_stage.sector, "Stellar implosion", 5, 2, 5.5e51, null,"xxx"),
        new growthEvent(c_stage.sector, "Mind swaps", 6, 2, 9e51, null,"xxx"),
        new growthEvent(c_stage.sector, "Interstellar war", 7, 3, 2e52, null,"xxx"),
        new growthEvent(c_stage.sector, "Programmable matter", 12, 6, 7.5e52, null, "xxx"),
        new growthEvent(c_stage.sector, "Matrioshka brain", 0, 4, 1.5e53, null,"xxx"),
        new growthEvent(c_stage.sector, "Detection array", 0, 5, 4e53, "detect_array","xxx"),
        new growthEvent(c_stage.sector, "Electron cutter", 0, 2, 8.5e53, null,"xxx"),
        new growthEvent(c_stage.sector, "Null space emitter", 1, 3, 2.5e54, null,"xxx"),
        new growthEvent(c_stage.sector, "Nanopod Launcher", 1, 2, 7.5e54, null,"xxx"),
        new growthEvent(c_stage.sector, "Starsteading", 1, 3, 1.5e55, null,"xxx"),
        new growthEvent(c_stage.sector, "Self-replication", 13, 2, 6.5e55, null,"xxx"),
        new growthEvent(c_stage.sector, "Artificial gravity", 2, 4, 1.5e56, null,"xxx"),
        new growthEvent(c_stage.sector, "Electron column", 2, 3, 2.5e56, null,"xxx"),
        new growthEvent(c_stage.sector, "Teleport booths", 12, 3, 5.5e56, null,"xxx"),
        new growthEvent(c_stage.sector, "Personal shields", 12, 3, 1e57, null,"xxx"),
        new growthEvent(c_stage.sector, "Sleeper ships", 8, 2, 2.5e57, null,"xxx"),
        new growthEvent(c_stage.sector, "Nebula colony", 8, 5, 8.5e57, "nebula_colony","xxx"),
        new growthEvent(c_stage.sector, "Neutrino beam", 9, 4, 2e58, null,"xxx"),
        new growthEvent(c_stage.sector, "Telepathy", 9, 3, 4.5e58, null,"xxx"),
        new growthEvent(c_stage.sector, "Retro thrusters", 10, 2, 7.5e58, null,"xxx"),
        new growthEvent(c_stage.sector, "Neutron Director", 10, 4, 1.5e59, null,"xxx"),
        new growthEvent(c_stage.sector, "Star lifting", 11, 2, 3.5e59, null,"xxx"),
        new growthEvent(c_stage.sector, "Delta Wave Solution", 11, 3, 7.5e59, null,"xxx"),
        new growthEvent(c_stage.sector, "Wormhole network", 12, 42.0f, 1e60, null, "xxx"),
        
        /* Galaxy effect */
        new growthEvent(c_stage.galaxy,  "Cascade leap drive", 0, 4, 2.5e61, "cascade_leap_drive", "xxx"),
        new growthEvent(c_stage.galaxy,  "Cloud seeding", 0, 4, 6e61, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Magnetic Drill", 0, 4, 9.5e61, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Stellar manifold", 1, 4, 1e62, "stellar_manifold", "xxx"),
        new growthEvent(c_stage.galaxy,  "First contact", 1, 4, 2.5e62, "first_contact", "xxx"),
        new growthEvent(c_stage.galaxy,  "Visi-Sonor", 1, 4, 5.5e62, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Bacteria-Probe", 2, 4, 8.5e62, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Pollutant Blocker", 2, 4, 2e63, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Plasma battery", 2, 4, 6.5e63, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Plasmic Telescope", 8, 4, 1.5e64, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "The Brooth war", 8, 4, 3.5e64, "brooth_war", "xxx"),
        new growthEvent(c_stage.galaxy,  "Cyberspace", 13, 4, 6.5e64, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Chemo Scope", 9, 4, 1e65, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Tachyon burst", 10, 4, 2.5e65, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Range Irradiator", 10, 4, 4.5e65, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Niven ring", 12, 4, 8e65, "niven_ring", "xxx"),
        new growthEvent(c_stage.galaxy,  "Arcology", 12, 4, 2e66, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Living Shrine", 4, 4, 7e66, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "NP complete", 13, 4, 9.5e66, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Gas Torus", 4, 4, 3e67, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Flux Saw", 5, 4, 6e67, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Poly-core shields", 5, 4, 1e68, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Drosun estates", 5, 4, 2.5e68, "drosun_estate", "xxx"),
        new growthEvent(c_stage.galaxy,  "Neutrino cannon", 6, 4, 5.5e68, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Replicants", 6, 4, 9.5e68, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Chrononauts", 6, 4, 2.5e69, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "XXX", 7, 4, 5.5e69, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Temporal pulse", 7, 4, 1.5e70, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Symbionts", 7, 4, 2e70, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "XXX", 7, 4, 4.5e70, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Biochips", 12, 4, 1.5e71, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Neutronium", 12, 4, 4e71, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Battletanks", 12, 4, 7.5e71, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Mech suits", 11, 4, 1.5e72, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Progenitor domain", 11, 4, 3.5e72, "progenitor_domain", "xxx"),
        new growthEvent(c_stage.galaxy,  "Positron wavefront", 11, 4, 8.5e72, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "XXX", 10, 4, 1e73, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Positron link array", 10, 4, 2.5e73, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Universal Constructor", 10, 4, 4.5e73, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Purge The Growth", 9, 4, 9e73, "purge_growth", "xxx"),
        new growthEvent(c_stage.galaxy,  "Drone wing", 9, 4, 1.5e74, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Oxygen Fusion", 9, 4, 2.5e74, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Alderson disk", 8, 4, 7.5e74, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "42", 13, 4, 1e75, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Quark cannon", 8, 4, 3.5e75, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Kinetic pulse", 3, 4, 7.5e75, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Purchase region", 3, 4, 1.5e76, "purchase_region", "xxx"),
        new growthEvent(c_stage.galaxy,  "Inertial amps", 3, 4, 4e76, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Infomorphs", 2, 4, 8e76, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Blackhole mining", 2, 4, 1.5e77, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Dyson swarm", 2, 4, 4.5e77, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Antimatter mines", 1, 4, 6e77, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Defeat the empire", 1, 4, 2e78, "defeat_empire", "xxx"),
        new growthEvent(c_stage.galaxy,  "Zero-point Saw", 1, 4, 5e78, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Plasma storm", 0, 4, 9e78, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Crush the Alliance", 0, 4, 2e79, "crush_alliance", "xxx"),
        new growthEvent(c_stage.galaxy,  "Uplift", 0, 4, 3.5e79, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Bionics", 12, 4, 7.5e79, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Red giant harvesters", 12, 4, 1e80, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Micronauts", 12, 4, 2.5e80, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Join the federation", 7, 4, 8e80, "join_federation", "xxx"),
        new growthEvent(c_stage.galaxy,  "Genesis device", 7, 4, 2e81, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Lepton cannon", 7, 4, 6.5e81, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Giant Mechs", 6, 4, 1e82, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Energy battery", 6, 4, 3e82, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Photon Bombardment", 6, 4, 7e82, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Dark matter AI", 13, 4, 9e82, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Neutron habitat", 5, 4, 1.5e83, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Mind uploading", 4, 4, 4.5e83, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Exodrill", 4, 4, 8e83, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Crash Collective", 4, 4, 1e84, "crash_collective", "xxx"),
        new growthEvent(c_stage.galaxy,  "Galactic internet", 12, 4, 3.5e84, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Gaia", 12, 4, 8.5e84, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Tachyon rifle", 0, 4, 2e85, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Analytical Burrower", 11, 4, 6e85, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Tactical Sensory", 1, 4, 9.5e85, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Nova burst generator", 10, 4, 2e86, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Brown dwarf colony", 2, 4, 4e86, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Radiation pylons", 9, 4, 7.5e86, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Solar vise", 3, 4, 1e87, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "U'krath Stalemate", 8, 4, 3e87, "ukrath_stalemate", "xxx"),
        new growthEvent(c_stage.galaxy,  "Cosmomallet", 4, 4, 7.5e87, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Psychohistory", 7, 4, 1e88, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Ablative Fork", 5, 4, 2.5e88, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Touch screens", 13, 4, 6e88, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Mega-sorter", 0, 4, 1.5e89, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Neutrino rifle", 0, 4, 4e89, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Atomic probe", 1, 4, 8.5e89, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Positronic brains", 2, 4, 2e90, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Graviton Amplifier", 3, 4, 6.5e90, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Gauss bridge", 4, 4, 9e90, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Mercury drones", 5, 4, 2e91, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Phased Forceps", 6, 4, 4.5e91, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Isobrace", 7, 4, 6.5e91, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Telejet", 8, 4, 1e92, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Reactivate Horum", 9, 4, 4e92, "reactivate_horum", "xxx"),
        new growthEvent(c_stage.galaxy,  "Oracle Computer", 10, 4, 8.5e92, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Death star", 11, 4, 2e93, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Dyson sphere", 12, 4, 5.5e93, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Floating cities", 12, 4, 1e94, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Sonic screwdriver", 0, 4, 2e94, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Core barrier", 11, 4, 6e94, "core_barrier", "xxx"),
        new growthEvent(c_stage.galaxy,  "Stellar Eliminator", 0, 4, 9e94, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Psychoship", 11, 4, 1.5e95, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Dark matter drive", 12, 4, 4e95, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Self-programming AI", 13, 4, 7.5e95, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "World portals", 12, 4, 2e96, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Wave collapse array", 11, 4, 4e96, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Protonic sensor", 10, 4, 7.5e96, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Enter the void", 9, 4, 1e97, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Deep thought", 8, 4, 2.5e97, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Solar smart dust", 13, 4, 5e97, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Quantum network", 6, 4, 8.5e97, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Nano power conduits", 5, 4, 2.5e98, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Voidleaper", 4, 4, 4.5e98, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Pocket universes", 3, 4, 6.5e98, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Galactic catalog", 2, 4, 1e99, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Nova drones", 1, 4, 2.5e99, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Energy core", 0, 4, 5e99, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Join Galactic Core", 12, 4, 7.5e99, null, "xxx"),
        new growthEvent(c_stage.galaxy,  "Deus ex machina", 12, 4, 1e100, "end_game", "xxx")
        };

        // Bonus for Post Physical intelligences
        int c_basePPIBonus = 2;

        /// <summary>
        /// Ordered by size so bigNumStr's position index matches: entry 0 covers millions and entry
        /// 31, the last, covers 10 to the power 99.
        /// </summary>
        public static moneyNames[] c_moneyAmounts = new moneyNames[] {
            new moneyNames(6, "million"),
            new moneyNames(9, "billion"),
            new moneyNames(12, "trillion"),
            new moneyNames(15, "quadrillion"),
            new moneyNames(18, "quintillion"),
            new moneyNames(21, "sextillion"),
            new moneyNames(24, "septillion"),
            new moneyNames(27, "octillion"),
            new moneyNames(30, "nonillion"),
            new moneyNames(33, "decillion"),
            new moneyNames(36, "undecillion"),
            new moneyNames(39, "duodeccilon"),
            new moneyNames(42, "tredecillion"),
            new moneyNames(45, "quattuordecillion"),
            new moneyNames(48, "quindecillion"),
            new moneyNames(51, "sexdecillion"),
            new moneyNames(54, "septendecillion"),
            new moneyNames(57, "octodecillion"),
            new moneyNames(60, "novemdecillion"),
            new moneyNames(63, "vigintillion"),
            new moneyNames(66, "unvigintillion"),
            new moneyNames(69, "duovigintillion"),
            new moneyNames(72, "tresvigintillion"),
            new moneyNames(75, "quattuorvigintillion"),
            new moneyNames(78, "quinquavigintillion"),
            new moneyNames(81, "sesvigintillion"),
            new moneyNames(84, "septemvigintillion"),
            new moneyNames(87, "octovigintillion"),
            new moneyNames(90, "novemvigintillion"),
            new moneyNames(93, "trigintillion"),
            new moneyNames(96, "untrigintillion"),
            new moneyNames(99, "duotrigintillion")
        };
    }
}
