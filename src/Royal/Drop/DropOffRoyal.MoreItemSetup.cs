/*
 * Resets the drop-off screen's grid of 54 numbered item slots and rebuilds the list that pairs
 * each slot's on-screen controls. The single method first empties the shared itemButtonNs list. It
 * then blanks every slot's image, name text and price content. Finally it creates one ItemButton
 * per slot in ascending order, N1 through N54, so list position k holds slot N(k+1) and every
 * entry starts with ItemID and CategoryID of -1. Because the list is emptied first, whatever it
 * held before the call is dropped rather than kept alongside the new entries. Any exception is
 * caught, written to a file and shown in a message box instead of being passed to the caller.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using AuthorizeNet.Api.Contracts.V1;
using AuthorizeNet.Api.Controllers.Bases;
using MainModule.Model;
using MainModule.Common;
using System.Xml.Serialization;
using System.Net.Sockets;
using System.Windows.Threading;

namespace MainModule.Royal.Drop
{
    /// <summary>
    /// Interaction logic for DropOffRoyal.xaml
    /// </summary>
    public partial class DropOffRoyal : UserControl
    {
        /// <summary>
        /// Works in four passes over the same 54 slots: clear images, clear names, clear prices,
        /// then build the wrappers. Calling it again does not grow the list, because Clear runs
        /// first; a second successful call still leaves exactly 54 entries, not 108. It returns
        /// nothing and never rethrows, so a caller cannot tell success from failure except by
        /// checking itemButtonNs.Count or the log file.
        /// </summary>
        private void initializeItemNButtonControls()
        {
            // One try block covers every step, so a failure at any point stops all later steps:
            // later slots keep whatever they showed before, and the list holds only the entries
            // added so far. For example, if building the wrapper for slot N30 throws, itemButtonNs
            // ends with 29 entries, for N1 to N29, while all 54 images, names and prices have
            // already been blanked.
            try
            {
                // Clearing first keeps the list length at 54 across repeated calls and keeps list
                // position equal to slot number minus one; without it, new wrappers would be
                // appended after the old ones and index 0 would still point at a wrapper from an
                // earlier call. If a later step throws, the list stays shorter than 54, and it
                // stays empty when the failure happens during the blanking passes below.
                itemButtonNs.Clear();

                // Setting Source to null makes each Image element render nothing, so a slot shows
                // no picture until a new source is assigned. All blanking is done before any
                // wrapper exists, so each ItemButton created below refers to a slot that already
                // shows no picture, name or price.
                imgN1.Source = null;
                imgN2.Source = null;
                imgN3.Source = null;
                imgN4.Source = null;
                imgN5.Source = null;
                imgN6.Source = null;
                imgN7.Source = null;
                imgN8.Source = null;
                imgN9.Source = null;
                imgN10.Source = null;
                imgN11.Source = null;
                imgN12.Source = null;
                imgN13.Source = null;
                imgN14.Source = null;
                imgN15.Source = null;
                imgN16.Source = null;
                imgN17.Source = null;
                imgN18.Source = null;
                imgN19.Source = null;
                imgN20.Source = null;
                imgN21.Source = null;
                imgN22.Source = null;
                imgN23.Source = null;
                imgN24.Source = null;
                imgN25.Source = null;
                imgN26.Source = null;
                imgN27.Source = null;
                imgN28.Source = null;
                imgN29.Source = null;
                imgN30.Source = null;
                imgN31.Source = null;
                imgN32.Source = null;
                imgN33.Source = null;
                imgN34.Source = null;
                imgN35.Source = null;
                imgN36.Source = null;
                imgN37.Source = null;
                imgN38.Source = null;
                imgN39.Source = null;
                imgN40.Source = null;
                imgN41.Source = null;
                imgN42.Source = null;
                imgN43.Source = null;
                imgN44.Source = null;
                imgN45.Source = null;
                imgN46.Source = null;
                imgN47.Source = null;
                imgN48.Source = null;
                imgN49.Source = null;
                imgN50.Source = null;
                imgN51.Source = null;
                imgN52.Source = null;
                imgN53.Source = null;
                // imgN54 is the last slot. The three blanking passes and the wrapper pass each
                // stop at 54, so a slot added to the layout needs a line in all four passes, or it
                // will keep stale content and have no entry in itemButtonNs.
                imgN54.Source = null;

                // Names are cleared through Text and prices through Content, so the name and price
                // controls are of different kinds; changing either control's type in the layout
                // means this line pattern has to change to match.
                itemNameN1.Text = "";
                itemNameN2.Text = "";
                itemNameN3.Text = "";
                itemNameN4.Text = "";
                itemNameN5.Text = "";
                itemNameN6.Text = "";
                itemNameN7.Text = "";
                itemNameN8.Text = "";
                itemNameN9.Text = "";
                itemNameN10.Text = "";
                itemNameN11.Text = "";
                itemNameN12.Text = "";
                itemNameN13.Text = "";
                itemNameN14.Text = "";
                itemNameN15.Text = "";
                itemNameN16.Text = "";
                itemNameN17.Text = "";
                itemNameN18.Text = "";
                itemNameN19.Text = "";
                itemNameN20.Text = "";
                itemNameN21.Text = "";
                itemNameN22.Text = "";
                itemNameN23.Text = "";
                itemNameN24.Text = "";
                itemNameN25.Text = "";
                itemNameN26.Text = "";
                itemNameN27.Text = "";
                itemNameN28.Text = "";
                itemNameN29.Text = "";
                itemNameN30.Text = "";
                itemNameN31.Text = "";
                itemNameN32.Text = "";
                itemNameN33.Text = "";
                itemNameN34.Text = "";
                itemNameN35.Text = "";
                itemNameN36.Text = "";
                itemNameN37.Text = "";
                itemNameN38.Text = "";
                itemNameN39.Text = "";
                itemNameN40.Text = "";
                itemNameN41.Text = "";
                itemNameN42.Text = "";
                itemNameN43.Text = "";
                itemNameN44.Text = "";
                itemNameN45.Text = "";
                itemNameN46.Text = "";
                itemNameN47.Text = "";
                itemNameN48.Text = "";
                itemNameN49.Text = "";
                itemNameN50.Text = "";
                itemNameN51.Text = "";
                itemNameN52.Text = "";
                itemNameN53.Text = "";
                itemNameN54.Text = "";

                // Price content is set to an empty string rather than null, so each price control
                // still holds a string after the reset.
                itemPriceN1.Content = "";
                itemPriceN2.Content = "";
                itemPriceN3.Content = "";
                itemPriceN4.Content = "";
                itemPriceN5.Content = "";
                itemPriceN6.Content = "";
                itemPriceN7.Content = "";
                itemPriceN8.Content = "";
                itemPriceN9.Content = "";
                itemPriceN10.Content = "";
                itemPriceN11.Content = "";
                itemPriceN12.Content = "";
                itemPriceN13.Content = "";
                itemPriceN14.Content = "";
                itemPriceN15.Content = "";
                itemPriceN16.Content = "";
                itemPriceN17.Content = "";
                itemPriceN18.Content = "";
                itemPriceN19.Content = "";
                itemPriceN20.Content = "";
                itemPriceN21.Content = "";
                itemPriceN22.Content = "";
                itemPriceN23.Content = "";
                itemPriceN24.Content = "";
                itemPriceN25.Content = "";
                itemPriceN26.Content = "";
                itemPriceN27.Content = "";
                itemPriceN28.Content = "";
                itemPriceN29.Content = "";
                itemPriceN30.Content = "";
                itemPriceN31.Content = "";
                itemPriceN32.Content = "";
                itemPriceN33.Content = "";
                itemPriceN34.Content = "";
                itemPriceN35.Content = "";
                itemPriceN36.Content = "";
                itemPriceN37.Content = "";
                itemPriceN38.Content = "";
                itemPriceN39.Content = "";
                itemPriceN40.Content = "";
                itemPriceN41.Content = "";
                itemPriceN42.Content = "";
                itemPriceN43.Content = "";
                itemPriceN44.Content = "";
                itemPriceN45.Content = "";
                itemPriceN46.Content = "";
                itemPriceN47.Content = "";
                itemPriceN48.Content = "";
                itemPriceN49.Content = "";
                itemPriceN50.Content = "";
                itemPriceN51.Content = "";
                itemPriceN52.Content = "";
                itemPriceN53.Content = "";
                itemPriceN54.Content = "";

                // Each block below wraps one slot: its button, image, name control and price
                // control, all with the same slot number, so the four controls referenced by one
                // ItemButton describe the same on-screen tile.
                ItemButton tmpbtn1 = new ItemButton();
                // The button itself is only handed to the wrapper; its own state, such as
                // visibility or whether it is enabled, is not touched anywhere in this method, so
                // whatever state it had before the reset carries over.
                tmpbtn1.ButtonControl = btnItemN1;
                // The image, name and price controls given to the wrapper are the same ones
                // blanked in the passes above, so each wrapper starts out with an empty tile.
                tmpbtn1.ButtonImage = imgN1;
                tmpbtn1.LabelDescription = itemNameN1;
                tmpbtn1.LabelPrice = itemPriceN1;
                // Both ids start at -1 in every wrapper this method builds, so code that reads
                // them right after this method sees -1 for all 54 slots until something assigns
                // other values.
                tmpbtn1.ItemID = -1;
                // ItemID and CategoryID are always written as a pair here, so no wrapper leaves
                // this method with one id set and the other left at the type's default.
                tmpbtn1.CategoryID = -1;
                // Add appends, and the list was emptied at the top, so this first wrapper lands at
                // index 0. The mapping index = slot number - 1 holds for every block that follows
                // because the blocks run in ascending slot order.
                itemButtonNs.Add(tmpbtn1);

                // Slot N2 goes to index 1. When editing a block, the variable and all four control
                // names must share one number; the compiler does not check that they match.
                ItemButton tmpbtn2 = new ItemButton();
                tmpbtn2.ButtonControl = btnItemN2;
                tmpbtn2.ButtonImage = imgN2;
                tmpbtn2.LabelDescription = itemNameN2;
                tmpbtn2.LabelPrice = itemPriceN2;
                tmpbtn2.ItemID = -1;
                tmpbtn2.CategoryID = -1;
                itemButtonNs.Add(tmpbtn2);

                ItemButton tmpbtn3 = new ItemButton();
                tmpbtn3.ButtonControl = btnItemN3;
                tmpbtn3.ButtonImage = imgN3;
                tmpbtn3.LabelDescription = itemNameN3;
                tmpbtn3.LabelPrice = itemPriceN3;
                tmpbtn3.ItemID = -1;
                tmpbtn3.CategoryID = -1;
                itemButtonNs.Add(tmpbtn3);

                ItemButton tmpbtn4 = new ItemButton();
                tmpbtn4.ButtonControl = btnItemN4;
                tmpbtn4.ButtonImage = imgN4;
                tmpbtn4.LabelDescription = itemNameN4;
                tmpbtn4.LabelPrice = itemPriceN4;
                tmpbtn4.ItemID = -1;
                tmpbtn4.CategoryID = -1;
                itemButtonNs.Add(tmpbtn4);

                ItemButton tmpbtn5 = new ItemButton();
                tmpbtn5.ButtonControl = btnItemN5;
                tmpbtn5.ButtonImage = imgN5;
                tmpbtn5.LabelDescription = itemNameN5;
                tmpbtn5.LabelPrice = itemPriceN5;
                tmpbtn5.ItemID = -1;
                tmpbtn5.CategoryID = -1;
                itemButtonNs.Add(tmpbtn5);

                ItemButton tmpbtn6 = new ItemButton();
                tmpbtn6.ButtonControl = btnItemN6;
                tmpbtn6.ButtonImage = imgN6;
                tmpbtn6.LabelDescription = itemNameN6;
                tmpbtn6.LabelPrice = itemPriceN6;
                tmpbtn6.ItemID = -1;
                tmpbtn6.CategoryID = -1;
                itemButtonNs.Add(tmpbtn6);

                ItemButton tmpbtn7 = new ItemButton();
                tmpbtn7.ButtonControl = btnItemN7;
                tmpbtn7.ButtonImage = imgN7;
                tmpbtn7.LabelDescription = itemNameN7;
                tmpbtn7.LabelPrice = itemPriceN7;
                tmpbtn7.ItemID = -1;
                tmpbtn7.CategoryID = -1;
                itemButtonNs.Add(tmpbtn7);

                ItemButton tmpbtn8 = new ItemButton();
                tmpbtn8.ButtonControl = btnItemN8;
                tmpbtn8.ButtonImage = imgN8;
                tmpbtn8.LabelDescription = itemNameN8;
                tmpbtn8.LabelPrice = itemPriceN8;
                tmpbtn8.ItemID = -1;
                tmpbtn8.CategoryID = -1;
                itemButtonNs.Add(tmpbtn8);

                ItemButton tmpbtn9 = new ItemButton();
                tmpbtn9.ButtonControl = btnItemN9;
                tmpbtn9.ButtonImage = imgN9;
                tmpbtn9.LabelDescription = itemNameN9;
                tmpbtn9.LabelPrice = itemPriceN9;
                tmpbtn9.ItemID = -1;
                tmpbtn9.CategoryID = -1;
                itemButtonNs.Add(tmpbtn9);

                // Slot N10 goes to index 9; reaching this line means nine wrappers are already in
                // the list, which is the count a failure in this block would leave behind.
                ItemButton tmpbtn10 = new ItemButton();
                tmpbtn10.ButtonControl = btnItemN10;
                tmpbtn10.ButtonImage = imgN10;
                tmpbtn10.LabelDescription = itemNameN10;
                tmpbtn10.LabelPrice = itemPriceN10;
                tmpbtn10.ItemID = -1;
                tmpbtn10.CategoryID = -1;
                itemButtonNs.Add(tmpbtn10);

                ItemButton tmpbtn11 = new ItemButton();
                tmpbtn11.ButtonControl = btnItemN11;
                tmpbtn11.ButtonImage = imgN11;
                tmpbtn11.LabelDescription = itemNameN11;
                tmpbtn11.LabelPrice = itemPriceN11;
                tmpbtn11.ItemID = -1;
                tmpbtn11.CategoryID = -1;
                itemButtonNs.Add(tmpbtn11);

                ItemButton tmpbtn12 = new ItemButton();
                tmpbtn12.ButtonControl = btnItemN12;
                tmpbtn12.ButtonImage = imgN12;
                tmpbtn12.LabelDescription = itemNameN12;
                tmpbtn12.LabelPrice = itemPriceN12;
                tmpbtn12.ItemID = -1;
                tmpbtn12.CategoryID = -1;
                itemButtonNs.Add(tmpbtn12);

                ItemButton tmpbtn13 = new ItemButton();
                tmpbtn13.ButtonControl = btnItemN13;
                tmpbtn13.ButtonImage = imgN13;
                tmpbtn13.LabelDescription = itemNameN13;
                tmpbtn13.LabelPrice = itemPriceN13;
                tmpbtn13.ItemID = -1;
                tmpbtn13.CategoryID = -1;
                itemButtonNs.Add(tmpbtn13);

                ItemButton tmpbtn14 = new ItemButton();
                tmpbtn14.ButtonControl = btnItemN14;
                tmpbtn14.ButtonImage = imgN14;
                tmpbtn14.LabelDescription = itemNameN14;
                tmpbtn14.LabelPrice = itemPriceN14;
                tmpbtn14.ItemID = -1;
                tmpbtn14.CategoryID = -1;
                itemButtonNs.Add(tmpbtn14);

                // Slot N15 goes to index 14. Because every wrapper gets the same -1 ids, wrappers
                // in the list can be told apart only by their controls or their position, not by
                // ItemID, until ids are assigned.
                ItemButton tmpbtn15 = new ItemButton();
                tmpbtn15.ButtonControl = btnItemN15;
                tmpbtn15.ButtonImage = imgN15;
                tmpbtn15.LabelDescription = itemNameN15;
                tmpbtn15.LabelPrice = itemPriceN15;
                tmpbtn15.ItemID = -1;
                tmpbtn15.CategoryID = -1;
                itemButtonNs.Add(tmpbtn15);

                ItemButton tmpbtn16 = new ItemButton();
                tmpbtn16.ButtonControl = btnItemN16;
                tmpbtn16.ButtonImage = imgN16;
                tmpbtn16.LabelDescription = itemNameN16;
                tmpbtn16.LabelPrice = itemPriceN16;
                tmpbtn16.ItemID = -1;
                tmpbtn16.CategoryID = -1;
                itemButtonNs.Add(tmpbtn16);

                ItemButton tmpbtn17 = new ItemButton();
                tmpbtn17.ButtonControl = btnItemN17;
                tmpbtn17.ButtonImage = imgN17;
                tmpbtn17.LabelDescription = itemNameN17;
                tmpbtn17.LabelPrice = itemPriceN17;
                tmpbtn17.ItemID = -1;
                tmpbtn17.CategoryID = -1;
                itemButtonNs.Add(tmpbtn17);

                ItemButton tmpbtn18 = new ItemButton();
                tmpbtn18.ButtonControl = btnItemN18;
                tmpbtn18.ButtonImage = imgN18;
                tmpbtn18.LabelDescription = itemNameN18;
                tmpbtn18.LabelPrice = itemPriceN18;
                tmpbtn18.ItemID = -1;
                tmpbtn18.CategoryID = -1;
                itemButtonNs.Add(tmpbtn18);

                ItemButton tmpbtn19 = new ItemButton();
                tmpbtn19.ButtonControl = btnItemN19;
                tmpbtn19.ButtonImage = imgN19;
                tmpbtn19.LabelDescription = itemNameN19;
                tmpbtn19.LabelPrice = itemPriceN19;
                tmpbtn19.ItemID = -1;
                tmpbtn19.CategoryID = -1;
                itemButtonNs.Add(tmpbtn19);

                // Slot N20 goes to index 19. The tmpbtn variables are locals; once added, each
                // wrapper is reachable only through itemButtonNs, so code elsewhere has to go
                // through the list.
                ItemButton tmpbtn20 = new ItemButton();
                tmpbtn20.ButtonControl = btnItemN20;
                tmpbtn20.ButtonImage = imgN20;
                tmpbtn20.LabelDescription = itemNameN20;
                tmpbtn20.LabelPrice = itemPriceN20;
                tmpbtn20.ItemID = -1;
                tmpbtn20.CategoryID = -1;
                itemButtonNs.Add(tmpbtn20);

                ItemButton tmpbtn21 = new ItemButton();
                tmpbtn21.ButtonControl = btnItemN21;
                tmpbtn21.ButtonImage = imgN21;
                tmpbtn21.LabelDescription = itemNameN21;
                tmpbtn21.LabelPrice = itemPriceN21;
                tmpbtn21.ItemID = -1;
                tmpbtn21.CategoryID = -1;
                itemButtonNs.Add(tmpbtn21);

                ItemButton tmpbtn22 = new ItemButton();
                tmpbtn22.ButtonControl = btnItemN22;
                tmpbtn22.ButtonImage = imgN22;
                tmpbtn22.LabelDescription = itemNameN22;
                tmpbtn22.LabelPrice = itemPriceN22;
                tmpbtn22.ItemID = -1;
                tmpbtn22.CategoryID = -1;
                itemButtonNs.Add(tmpbtn22);

                ItemButton tmpbtn23 = new ItemButton();
                tmpbtn23.ButtonControl = btnItemN23;
                tmpbtn23.ButtonImage = imgN23;
                tmpbtn23.LabelDescription = itemNameN23;
                tmpbtn23.LabelPrice = itemPriceN23;
                tmpbtn23.ItemID = -1;
                tmpbtn23.CategoryID = -1;
                itemButtonNs.Add(tmpbtn23);

                ItemButton tmpbtn24 = new ItemButton();
                tmpbtn24.ButtonControl = btnItemN24;
                tmpbtn24.ButtonImage = imgN24;
                tmpbtn24.LabelDescription = itemNameN24;
                tmpbtn24.LabelPrice = itemPriceN24;
                tmpbtn24.ItemID = -1;
                tmpbtn24.CategoryID = -1;
                itemButtonNs.Add(tmpbtn24);

                // Slot N25 goes to index 24; the list holds 24 entries before this block's Add and
                // 25 after it.
                ItemButton tmpbtn25 = new ItemButton();
                tmpbtn25.ButtonControl = btnItemN25;
                tmpbtn25.ButtonImage = imgN25;
                tmpbtn25.LabelDescription = itemNameN25;
                tmpbtn25.LabelPrice = itemPriceN25;
                tmpbtn25.ItemID = -1;
                tmpbtn25.CategoryID = -1;
                itemButtonNs.Add(tmpbtn25);

                ItemButton tmpbtn26 = new ItemButton();
                tmpbtn26.ButtonControl = btnItemN26;
                tmpbtn26.ButtonImage = imgN26;
                tmpbtn26.LabelDescription = itemNameN26;
                tmpbtn26.LabelPrice = itemPriceN26;
                tmpbtn26.ItemID = -1;
                tmpbtn26.CategoryID = -1;
                itemButtonNs.Add(tmpbtn26);

                ItemButton tmpbtn27 = new ItemButton();
                tmpbtn27.ButtonControl = btnItemN27;
                tmpbtn27.ButtonImage = imgN27;
                tmpbtn27.LabelDescription = itemNameN27;
                tmpbtn27.LabelPrice = itemPriceN27;
                tmpbtn27.ItemID = -1;
                tmpbtn27.CategoryID = -1;
                itemButtonNs.Add(tmpbtn27);

                ItemButton tmpbtn28 = new ItemButton();
                tmpbtn28.ButtonControl = btnItemN28;
                tmpbtn28.ButtonImage = imgN28;
                tmpbtn28.LabelDescription = itemNameN28;
                tmpbtn28.LabelPrice = itemPriceN28;
                tmpbtn28.ItemID = -1;
                tmpbtn28.CategoryID = -1;
                itemButtonNs.Add(tmpbtn28);

                ItemButton tmpbtn29 = new ItemButton();
                tmpbtn29.ButtonControl = btnItemN29;
                tmpbtn29.ButtonImage = imgN29;
                tmpbtn29.LabelDescription = itemNameN29;
                tmpbtn29.LabelPrice = itemPriceN29;
                tmpbtn29.ItemID = -1;
                tmpbtn29.CategoryID = -1;
                itemButtonNs.Add(tmpbtn29);

                // Slot N30 goes to index 29. This is the failure case traced at the top of the try
                // block, where 29 entries would remain.
                ItemButton tmpbtn30 = new ItemButton();
                tmpbtn30.ButtonControl = btnItemN30;
                tmpbtn30.ButtonImage = imgN30;
                tmpbtn30.LabelDescription = itemNameN30;
                tmpbtn30.LabelPrice = itemPriceN30;
                tmpbtn30.ItemID = -1;
                tmpbtn30.CategoryID = -1;
                itemButtonNs.Add(tmpbtn30);

                ItemButton tmpbtn31 = new ItemButton();
                tmpbtn31.ButtonControl = btnItemN31;
                tmpbtn31.ButtonImage = imgN31;
                tmpbtn31.LabelDescription = itemNameN31;
                tmpbtn31.LabelPrice = itemPriceN31;
                tmpbtn31.ItemID = -1;
                tmpbtn31.CategoryID = -1;
                itemButtonNs.Add(tmpbtn31);

                ItemButton tmpbtn32 = new ItemButton();
                tmpbtn32.ButtonControl = btnItemN32;
                tmpbtn32.ButtonImage = imgN32;
                tmpbtn32.LabelDescription = itemNameN32;
                tmpbtn32.LabelPrice = itemPriceN32;
                tmpbtn32.ItemID = -1;
                tmpbtn32.CategoryID = -1;
                itemButtonNs.Add(tmpbtn32);

                ItemButton tmpbtn33 = new ItemButton();
                tmpbtn33.ButtonControl = btnItemN33;
                tmpbtn33.ButtonImage = imgN33;
                tmpbtn33.LabelDescription = itemNameN33;
                tmpbtn33.LabelPrice = itemPriceN33;
                tmpbtn33.ItemID = -1;
                tmpbtn33.CategoryID = -1;
                itemButtonNs.Add(tmpbtn33);

                ItemButton tmpbtn34 = new ItemButton();
                tmpbtn34.ButtonControl = btnItemN34;
                tmpbtn34.ButtonImage = imgN34;
                tmpbtn34.LabelDescription = itemNameN34;
                tmpbtn34.LabelPrice = itemPriceN34;
                tmpbtn34.ItemID = -1;
                tmpbtn34.CategoryID = -1;
                itemButtonNs.Add(tmpbtn34);

                // Slot N35 goes to index 34. Removing a block from the middle of this sequence
                // would shift every later slot down one index, so code that finds a slot by list
                // position would then reach the next slot's controls.
                ItemButton tmpbtn35 = new ItemButton();
                tmpbtn35.ButtonControl = btnItemN35;
                tmpbtn35.ButtonImage = imgN35;
                tmpbtn35.LabelDescription = itemNameN35;
                tmpbtn35.LabelPrice = itemPriceN35;
                tmpbtn35.ItemID = -1;
                tmpbtn35.CategoryID = -1;
                itemButtonNs.Add(tmpbtn35);

                ItemButton tmpbtn36 = new ItemButton();
                tmpbtn36.ButtonControl = btnItemN36;
                tmpbtn36.ButtonImage = imgN36;
                tmpbtn36.LabelDescription = itemNameN36;
                tmpbtn36.LabelPrice = itemPriceN36;
                tmpbtn36.ItemID = -1;
                tmpbtn36.CategoryID = -1;
                itemButtonNs.Add(tmpbtn36);

                ItemButton tmpbtn37 = new ItemButton();
                tmpbtn37.ButtonControl = btnItemN37;
                tmpbtn37.ButtonImage = imgN37;
                tmpbtn37.LabelDescription = itemNameN37;
                tmpbtn37.LabelPrice = itemPriceN37;
                tmpbtn37.ItemID = -1;
                tmpbtn37.CategoryID = -1;
                itemButtonNs.Add(tmpbtn37);

                ItemButton tmpbtn38 = new ItemButton();
                tmpbtn38.ButtonControl = btnItemN38;
                tmpbtn38.ButtonImage = imgN38;
                tmpbtn38.LabelDescription = itemNameN38;
                tmpbtn38.LabelPrice = itemPriceN38;
                tmpbtn38.ItemID = -1;
                tmpbtn38.CategoryID = -1;
                itemButtonNs.Add(tmpbtn38);

                ItemButton tmpbtn39 = new ItemButton();
                tmpbtn39.ButtonControl = btnItemN39;
                tmpbtn39.ButtonImage = imgN39;
                tmpbtn39.LabelDescription = itemNameN39;
                tmpbtn39.LabelPrice = itemPriceN39;
                tmpbtn39.ItemID = -1;
                tmpbtn39.CategoryID = -1;
                itemButtonNs.Add(tmpbtn39);

                // Slot N40 goes to index 39; after this block the list holds 40 entries.
                ItemButton tmpbtn40 = new ItemButton();
                tmpbtn40.ButtonControl = btnItemN40;
                tmpbtn40.ButtonImage = imgN40;
                tmpbtn40.LabelDescription = itemNameN40;
                tmpbtn40.LabelPrice = itemPriceN40;
                tmpbtn40.ItemID = -1;
                tmpbtn40.CategoryID = -1;
                itemButtonNs.Add(tmpbtn40);

                ItemButton tmpbtn41 = new ItemButton();
                tmpbtn41.ButtonControl = btnItemN41;
                tmpbtn41.ButtonImage = imgN41;
                tmpbtn41.LabelDescription = itemNameN41;
                tmpbtn41.LabelPrice = itemPriceN41;
                tmpbtn41.ItemID = -1;
                tmpbtn41.CategoryID = -1;
                itemButtonNs.Add(tmpbtn41);

                ItemButton tmpbtn42 = new ItemButton();
                tmpbtn42.ButtonControl = btnItemN42;
                tmpbtn42.ButtonImage = imgN42;
                tmpbtn42.LabelDescription = itemNameN42;
                tmpbtn42.LabelPrice = itemPriceN42;
                tmpbtn42.ItemID = -1;
                tmpbtn42.CategoryID = -1;
                itemButtonNs.Add(tmpbtn42);

                ItemButton tmpbtn43 = new ItemButton();
                tmpbtn43.ButtonControl = btnItemN43;
                tmpbtn43.ButtonImage = imgN43;
                tmpbtn43.LabelDescription = itemNameN43;
                tmpbtn43.LabelPrice = itemPriceN43;
                tmpbtn43.ItemID = -1;
                tmpbtn43.CategoryID = -1;
                itemButtonNs.Add(tmpbtn43);

                ItemButton tmpbtn44 = new ItemButton();
                tmpbtn44.ButtonControl = btnItemN44;
                tmpbtn44.ButtonImage = imgN44;
                tmpbtn44.LabelDescription = itemNameN44;
                tmpbtn44.LabelPrice = itemPriceN44;
                tmpbtn44.ItemID = -1;
                tmpbtn44.CategoryID = -1;
                itemButtonNs.Add(tmpbtn44);

                // Slot N45 goes to index 44; the remaining ten blocks, N45 to N54, fill indexes 44
                // to 53.
                ItemButton tmpbtn45 = new ItemButton();
                tmpbtn45.ButtonControl = btnItemN45;
                tmpbtn45.ButtonImage = imgN45;
                tmpbtn45.LabelDescription = itemNameN45;
                tmpbtn45.LabelPrice = itemPriceN45;
                tmpbtn45.ItemID = -1;
                tmpbtn45.CategoryID = -1;
                itemButtonNs.Add(tmpbtn45);

                ItemButton tmpbtn46 = new ItemButton();
                tmpbtn46.ButtonControl = btnItemN46;
                tmpbtn46.ButtonImage = imgN46;
                tmpbtn46.LabelDescription = itemNameN46;
                tmpbtn46.LabelPrice = itemPriceN46;
                tmpbtn46.ItemID = -1;
                tmpbtn46.CategoryID = -1;
                itemButtonNs.Add(tmpbtn46);

                ItemButton tmpbtn47 = new ItemButton();
                tmpbtn47.ButtonControl = btnItemN47;
                tmpbtn47.ButtonImage = imgN47;
                tmpbtn47.LabelDescription = itemNameN47;
                tmpbtn47.LabelPrice = itemPriceN47;
                tmpbtn47.ItemID = -1;
                tmpbtn47.CategoryID = -1;
                itemButtonNs.Add(tmpbtn47);

                ItemButton tmpbtn48 = new ItemButton();
                tmpbtn48.ButtonControl = btnItemN48;
                tmpbtn48.ButtonImage = imgN48;
                tmpbtn48.LabelDescription = itemNameN48;
                tmpbtn48.LabelPrice = itemPriceN48;
                tmpbtn48.ItemID = -1;
                tmpbtn48.CategoryID = -1;
                itemButtonNs.Add(tmpbtn48);

                ItemButton tmpbtn49 = new ItemButton();
                tmpbtn49.ButtonControl = btnItemN49;
                tmpbtn49.ButtonImage = imgN49;
                tmpbtn49.LabelDescription = itemNameN49;
                tmpbtn49.LabelPrice = itemPriceN49;
                tmpbtn49.ItemID = -1;
                tmpbtn49.CategoryID = -1;
                itemButtonNs.Add(tmpbtn49);

                // Slot N50 goes to index 49; four more blocks follow, and the list reaches its
                // full length with the block for N54.
                ItemButton tmpbtn50 = new ItemButton();
                tmpbtn50.ButtonControl = btnItemN50;
                tmpbtn50.ButtonImage = imgN50;
                tmpbtn50.LabelDescription = itemNameN50;
                tmpbtn50.LabelPrice = itemPriceN50;
                tmpbtn50.ItemID = -1;
                tmpbtn50.CategoryID = -1;
                itemButtonNs.Add(tmpbtn50);

                ItemButton tmpbtn51 = new ItemButton();
                tmpbtn51.ButtonControl = btnItemN51;
                tmpbtn51.ButtonImage = imgN51;
                tmpbtn51.LabelDescription = itemNameN51;
                tmpbtn51.LabelPrice = itemPriceN51;
                tmpbtn51.ItemID = -1;
                tmpbtn51.CategoryID = -1;
                itemButtonNs.Add(tmpbtn51);

                ItemButton tmpbtn52 = new ItemButton();
                tmpbtn52.ButtonControl = btnItemN52;
                tmpbtn52.ButtonImage = imgN52;
                tmpbtn52.LabelDescription = itemNameN52;
                tmpbtn52.LabelPrice = itemPriceN52;
                tmpbtn52.ItemID = -1;
                tmpbtn52.CategoryID = -1;
                itemButtonNs.Add(tmpbtn52);

                ItemButton tmpbtn53 = new ItemButton();
                tmpbtn53.ButtonControl = btnItemN53;
                tmpbtn53.ButtonImage = imgN53;
                tmpbtn53.LabelDescription = itemNameN53;
                tmpbtn53.LabelPrice = itemPriceN53;
                tmpbtn53.ItemID = -1;
                tmpbtn53.CategoryID = -1;
                itemButtonNs.Add(tmpbtn53);

                // The last block puts slot N54 at index 53, giving Count == 54 on success. Reading
                // index 54 or above would go past the end of the list and throw
                // ArgumentOutOfRangeException.
                ItemButton tmpbtn54 = new ItemButton();
                tmpbtn54.ButtonControl = btnItemN54;
                tmpbtn54.ButtonImage = imgN54;
                tmpbtn54.LabelDescription = itemNameN54;
                tmpbtn54.LabelPrice = itemPriceN54;
                tmpbtn54.ItemID = -1;
                tmpbtn54.CategoryID = -1;
                itemButtonNs.Add(tmpbtn54);
            }
            catch (Exception exc)
            {
                // Logging and the message box use the same text: a fixed prefix naming the screen
                // and method, followed by only the exception's Message, so the stack trace and any
                // inner exception are not recorded here.
                GlobalModules.writeMessageToFile("R - Drop Off - initializeItemNButtonControls : " + exc.Message.ToString());
                // MessageBox.Show blocks until the user closes the dialog. Since nothing is
                // rethrown, execution then continues in the caller with whatever partly built list
                // and partly blanked slots the failure left behind.
                System.Windows.MessageBox.Show("R - Drop Off - initializeItemNButtonControls : " + exc.Message.ToString());
            }
        }
    }
}
