/*
 * Builds the gallery's per-section image lists from tab-separated text assets, deciding for each
 * row whether the player has unlocked it from the progress lists kept on GeneralManager.Instance.
 * ParseGalleryImages loads the base asset and, when the extra content is installed, appends a
 * second one, then dispatches each row on its first column to the ENDING, POLAROID, MOREART,
 * FANART or MONSTERSONA branch. Each branch appends to parallel member lists where one index
 * describes one image, and records a local priority for Endings, Polaroids and MoreArt. Those
 * three sections are then regrouped by ascending priority, keeping file order within a priority.
 * CheckSpecialEnding supplies the unlock rule for Polaroid "special:" rows and, like the Endings
 * ghost case, rebuilds mGhostSuccessNpcs as a side effect.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public partial class GalleryManager : MonoBehaviour
{
	// Parse for the possible gallery images
	private void ParseGalleryImages()
	{
		// Every member list is replaced, not cleared, so calling this again discards the previous
		// parse and anything still holding the old list instances keeps the stale data.
		mImages_Endings = new List<string>();
		mImages_Polaroids = new List<string>();
		mImages_MoreArt = new List<string>();
		mImages_Fanart = new List<string>();
		mImages_Monstersonas = new List<string>();
		// Availability lists run parallel to the path lists: index k in each describes the same
		// image, and every add below keeps the lists of a section the same length.
		mAvailableImages_Endings = new List<bool>();
		mAvailableImages_Polaroids = new List<bool>();
		mAvailableImages_MoreArt = new List<bool>();
		mAvailableImages_Fanart = new List<bool>();
		mAvailableImages_Monstersonas = new List<bool>();
		// Variation tags are stored per image next to availability; rows with no recognised
		// condition get EVariationType.None.
		mVariationImages_Endings = new List<GalleryImage.EVariationType>();
		mVariationImages_Polaroids = new List<GalleryImage.EVariationType>();
		mVariationImages_MoreArt = new List<GalleryImage.EVariationType>();
		mVariationImages_Fanart = new List<GalleryImage.EVariationType>();
		mVariationImages_Monstersonas = new List<GalleryImage.EVariationType>();
		// Ids come from column 1 of a row, paths from column 2.
		mImagesIds_Endings = new List<string>();
		mImagesIds_Polaroids = new List<string>();
		mImagesIds_MoreArt = new List<string>();
		mImagesIds_Fanart = new List<string>();
		mImagesIds_Monstersonas = new List<string>();
		// Per-image text columns: MoreArt and Monstersonas read column 4, Fanart reads author from
		// column 4 and nick from column 5; a missing column is stored as an empty string so the
		// list still stays aligned.
		mImagesText_MoreArt = new List<string>();
		mImagesAuthor_Fanart = new List<string>();
		mImagesNick_Fanart = new List<string>();
		mImagesText_Monstersonas = new List<string>();
		// A list of priorities that decide the order of items for the gallery
		List<int> galleryEndingsPriorities = new List<int>();
		// Priorities are local and aligned with the section's lists; they exist only to drive the
		// regrouping at the end and are not kept.
		List<int> galleryPolaroidsPriorities = new List<int>();
		List<int> galleryMoreArtPriorities = new List<int>();
		// Load the gallery items config file
		string galleryFileData = String.Empty;
		// Resources.Load returns null for a missing asset and the "as" cast keeps it null, so
		// reading .text throws and lands in the catch.
		try
		{
			TextAsset galleryFile = Resources.Load("Gallery/gallery_images") as TextAsset;
			galleryFileData =  galleryFile.text;
		}
		catch(Exception e)
		{
			// Logging and returning here leaves all the section lists created above empty, so the
			// gallery shows nothing rather than failing.
			GeneralManager.Instance.LogToFileOrConsole("ERROR! Gallery images file not found. ::: " + e, true, false);
			return;
		}
		// The extra asset is optional: its failure is only logged and the base rows are still
		// parsed.
		if(CheckDlcWrapper.HasDlcInstalled_ST())
		{
			try
			{
				TextAsset galleryFileST = Resources.Load("Gallery/gallery_images_dlcST") as TextAsset;
				// The newline keeps the first appended row from joining the last base row, whose
				// text may not end in a newline.
				galleryFileData += "\n" + galleryFileST.text;
			}
			catch(Exception e)
			{
				// No return here, unlike the base asset, so a missing extra file costs only its
				// own rows.
				GeneralManager.Instance.LogToFileOrConsole("ERROR! DlcST Gallery images file not found. ::: " + e, true, false);
			}
		}
		// Gather the items
		string[] gategoryItemsLineData = galleryFileData.Split('\n');
		// Remove unused symbols at the end of lines
		for(int i = 0; i < gategoryItemsLineData.Length; i++)
		{
			gategoryItemsLineData[i] = gategoryItemsLineData[i].Replace("\n",String.Empty);
			// Stripping carriage returns lets files saved with CRLF endings work; otherwise the
			// last column of each row would end in '\r' and exact comparisons such as ==
			// "secretending_orgy" or List.Contains would never match.
			gategoryItemsLineData[i] = gategoryItemsLineData[i].Replace("\r",String.Empty);
		}
		// Divide into more parts
		string[][] galleryItemsData = new string[gategoryItemsLineData.Length][];
		for(int i = 0; i < gategoryItemsLineData.Length; i++)
		{
			// Columns are tab separated: 0 is the section tag, 1 the id, 2 the image path, 3 an
			// optional "prefix:value" condition, and 4 and 5 optional text columns depending on
			// the section.
			galleryItemsData[i] = gategoryItemsLineData[i].Split('\t');
		}
		// Check through all the gallery items
		for(int i = 0; i < galleryItemsData.Length; i++)
		{
			// String.Split always returns at least one element, so the Length check never fails;
			// blank lines and lines with an unknown tag fall through every branch and are ignored.
			if(galleryItemsData[i].Length > 0 && galleryItemsData[i][0] == ">>>ENDING")
			{
				// Handle gallery images for the ENDINGS section
				if(galleryItemsData[i].Length > 2)
				{
					// Rows with fewer than three columns are dropped silently because both id and
					// path are required.
					string imageId = galleryItemsData[i][1];
					string imagePath = galleryItemsData[i][2];
					bool available = true;
					GalleryImage.EVariationType variation = GalleryImage.EVariationType.None;
					// Default for an ending row with no condition: available, no variation, and
					// priority 4 so it sorts last.
					int priority = 4;
					// The condition column is tested with Contains, so a prefix matches anywhere
					// in the text, and Replace removes every occurrence before the remainder is
					// used as a key.
					if(galleryItemsData[i].Length > 3)
					{
						// Handle secret endings reference
						if(galleryItemsData[i][3].Contains("secret:"))
						{
							galleryItemsData[i][3] = galleryItemsData[i][3].Replace("secret:",String.Empty);
							// Orgy endings are recorded under several event names, so any seen
							// name containing "secretending_orgy" unlocks the image unless that
							// name also contains "failure".
							if(galleryItemsData[i][3]=="secretending_orgy") // Check through all orgy variations
							{
								available = false;
								// A null progress list is treated as nothing seen, leaving
								// available false.
								if(GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName != null)
								{
									for(int j = 0; j < GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName.Count; j++)
									{
										if(GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName[j].Contains("secretending_orgy") && !GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName[j].Contains("failure"))
										{
											available = true;
											break;
										}
									}
								}
							}
							else // Regular secret endings
							{
								// Other secret endings need an exact name match in the seen list;
								// for example "secret:secretending_abc" unlocks only if
								// "secretending_abc" was recorded.
								available = GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName != null && GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName.Contains(galleryItemsData[i][3]);
							}
							// Secret ending images sort into priority 3, after success, failure
							// and critical ones but before plain rows.
							priority = 3;
						}
						// Handle special endings reference
						if(galleryItemsData[i][3].Contains("special:"))
						{
							// A special row starts locked at priority 4; each case below may
							// unlock it and raise it to priority 2, and an unrecognised special
							// name stays locked at 4 through the default case.
							galleryItemsData[i][3] = galleryItemsData[i][3].Replace("special:",String.Empty);
							// Using exclusively available images if needed
							available = false;
							priority = 4;
							// The switch compares the stripped value exactly, so the condition
							// must be the special name alone, such as "special:ghost".
							switch(galleryItemsData[i][3])
							{
								// Ghost ending
								case "ghost":
									// mGhostSuccessNpcs is rebuilt from scratch for each ghost
									// row, so repeated ghost rows cannot add duplicate names.
									mGhostSuccessNpcs = new List<string>();
									if(GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName != null)
									{
										for(int j = 0; j < GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName.Count; j++)
										{
											if(GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName[j].Contains("secretending_ghost") && !GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName[j].Contains("failure"))
											{
												available = true;
												variation = GalleryImage.EVariationType.GhostSuccess;
												// Collect it to use later when all standard stories are over
												string npcName = GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName[j].Substring(GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName[j].LastIndexOf('_')+1).ToLower();
												if(!mGhostSuccessNpcs.Contains(npcName) && npcName != "none")
												{
													mGhostSuccessNpcs.Add(npcName);
												}
											}
										}
									}
									// Names from the success-ending list are merged in lower case
									// as well, skipping "none" and names already present; this
									// list does not affect availability.
									if(GeneralManager.Instance.Progress_SuccessEndingsSeenAllTime_Npc != null)
									{
										for(int j = 0; j < GeneralManager.Instance.Progress_SuccessEndingsSeenAllTime_Npc.Count; j++)
										{
											// Collect it to use later when all standard stories are over
											string npcName = GeneralManager.Instance.Progress_SuccessEndingsSeenAllTime_Npc[j].ToLower();
											// The dedupe check compares lower-case names, so "ABC"
											// from one list and "abc" from the other count as the
											// same entry.
											if(!mGhostSuccessNpcs.Contains(npcName) && npcName != "none")
											{
												mGhostSuccessNpcs.Add(npcName);
											}
										}
									}
									priority = 2;
									break;
								// Critical endings
								case "secretending_zgord":
								case "secretending_coven":
								case "secretending_firstcalculester":
								case "secretending_blobert":
								case "secretending_shopkeeper":
								case "secretending_dahlia":
								case "secretending_hunter":
								case "secretending_faith":
								case "secretending_hope":
								case "secretending_narrator":
									available = GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName != null && GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName.Contains(galleryItemsData[i][3]);
									variation = GalleryImage.EVariationType.SuccessEnding;
									priority = 2;
									break;
								// Orgy is handled differently (has variations)
								case "secretending_orgy":
									// Same any-variation rule as the "secret:" orgy case, but a
									// special orgy row keeps priority 4.
									if(GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName != null)
									{
										for(int j = 0; j < GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName.Count; j++)
										{
											if(GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName[j].Contains("secretending_orgy") && !GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName[j].Contains("failure"))
											{
												available = true;
												break;
											}
										}
									}
									priority = 4;
									break;
								// Prank ending
								case "secretending_prankmasterz":
									// Any recorded prankster event unlocks the row unless that
									// event name contains "failure".
									if(GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName != null)
									{
										for(int j = 0; j < GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName.Count; j++)
										{
											if(GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName[j].Contains("secretending_prankmasterz") && !GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName[j].Contains("failure"))
											{
												available = true;
												break;
											}
										}
									}
									priority = 4;
									break;
								// Eel ending
								case "secretending_eelfail":
									if(GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName != null)
									{
										for(int j = 0; j < GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName.Count; j++)
										{
											// Unlike the other loops, this one has no "failure"
											// exclusion: any event name containing
											// "secretending_eelfail" unlocks the row.
											if(GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName[j].Contains("secretending_eelfail"))
											{
												available = true;
												break;
											}
										}
									}
									priority = 4;
									break;
								// Unknown special names leave the row locked with priority 4 and
								// variation None.
								default:
									break;
							}
						}
						// Handle success endings reference
						else if(galleryItemsData[i][3].Contains("success:"))
						{
							galleryItemsData[i][3] = galleryItemsData[i][3].Replace("success:",String.Empty);
							// Success entries are compared in upper case, so "success:abc" unlocks
							// only if the success list holds "ABC"; such rows get priority 0 and
							// sort first.
							available = GeneralManager.Instance.Progress_SuccessEndingsSeenAllTime_Npc != null && GeneralManager.Instance.Progress_SuccessEndingsSeenAllTime_Npc.Contains(galleryItemsData[i][3].ToUpper());
							variation = GalleryImage.EVariationType.SuccessEnding;
							priority = 0;
						}
						// Handle failure endings reference
						else if(galleryItemsData[i][3].Contains("failure:"))
						{
							galleryItemsData[i][3] = galleryItemsData[i][3].Replace("failure:",String.Empty);
							// Failure rows use the same upper-case match against the failure list
							// and get priority 1.
							available = GeneralManager.Instance.Progress_FailureEndingsSeenAllTime_Npc != null && GeneralManager.Instance.Progress_FailureEndingsSeenAllTime_Npc.Contains(galleryItemsData[i][3].ToUpper());
							variation = GalleryImage.EVariationType.FailureEnding;
							priority = 1;
						}
					}
					// Add the image
					mImages_Endings.Add(imagePath);
					// The five adds happen together so index k stays the same image across path,
					// id, availability, variation and priority.
					mImagesIds_Endings.Add(imageId);
					mAvailableImages_Endings.Add(available);
					mVariationImages_Endings.Add(variation);
					galleryEndingsPriorities.Add(priority);
				}
			}
			else if(galleryItemsData[i].Length > 0 && galleryItemsData[i][0] == ">>>POLAROID")
			{
				// Check if the user can see the gallery
				bool available = true;
				// A polaroid row is locked by default only when the success, failure and secret
				// lists are all null or empty; any single recorded ending unlocks rows that carry
				// no condition.
				if((GeneralManager.Instance.Progress_SuccessEndingsSeenAllTime_Npc == null || GeneralManager.Instance.Progress_SuccessEndingsSeenAllTime_Npc.Count == 0) &&
					(GeneralManager.Instance.Progress_FailureEndingsSeenAllTime_Npc == null || GeneralManager.Instance.Progress_FailureEndingsSeenAllTime_Npc.Count == 0) &&
					(GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName == null || GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName.Count == 0)
				  )
				{
					available = false;
				}
				// Handle gallery images for the POLAROIDS section
				if(galleryItemsData[i].Length > 2)
				{
					// Polaroids with no condition keep priority 0 and sort first.
					int priority = 0;
					string imageId = galleryItemsData[i][1];
					string imagePath = galleryItemsData[i][2];
					GalleryImage.EVariationType variation = GalleryImage.EVariationType.None;
					// The checks below are separate ifs, not an else-if chain, so one condition
					// column can pass through more than one of them.
					if(galleryItemsData[i].Length > 3)
					{
						// Handle TIFP reference
						if(galleryItemsData[i][3].Contains("thanksforplaying:"))
						{
							galleryItemsData[i][3] = galleryItemsData[i][3].Replace ("thanksforplaying:",String.Empty);
							// Thanks-for-playing rows need an exact match of the stripped value in
							// the seen list and sort at priority 1.
							available = GeneralManager.Instance.Progress_ThanksForPlayingImagesSeen != null && GeneralManager.Instance.Progress_ThanksForPlayingImagesSeen.Contains(galleryItemsData[i][3]);
							priority = 1;
						}
						// Handle secret endings reference
						if(galleryItemsData[i][3].Contains("secret:"))
						{
							// Same secret rule as the Endings section, but polaroids give secret
							// rows priority 2.
							galleryItemsData[i][3] = galleryItemsData[i][3].Replace("secret:",String.Empty);
							if(galleryItemsData[i][3]=="secretending_orgy") // Check through all orgy variations
							{
								available = false;
								if(GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName != null)
								{
									for(int j = 0; j < GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName.Count; j++)
									{
										if(GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName[j].Contains("secretending_orgy") && !GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName[j].Contains("failure"))
										{
											available = true;
											break;
										}
									}
								}
							}
							else // Regular secret endings
							{
								available = GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName != null && GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName.Contains(galleryItemsData[i][3]);
							}
							priority = 2;
						}
						// Handle special endings reference
						if(galleryItemsData[i][3].Contains("special:"))
						{
							// CheckSpecialEnding receives the value with the prefix removed; it
							// may set variation through ref, while availability always comes from
							// its return value, so unknown names become locked.
							available = CheckSpecialEnding(galleryItemsData[i][3].Replace("special:",String.Empty),ref variation);
							// Special polaroid rows sort last at priority 3.
							priority = 3;
						}
					}
					// Add the image
					mImages_Polaroids.Add(imagePath);
					// As with Endings, the five lists for this section advance together to stay
					// index-aligned.
					mImagesIds_Polaroids.Add(imageId);
					mAvailableImages_Polaroids.Add(available);
					mVariationImages_Polaroids.Add(variation);
					galleryPolaroidsPriorities.Add(priority);
				}
			}
			else if(galleryItemsData[i].Length > 0 && galleryItemsData[i][0] == ">>>MOREART")
			{
				// Handle gallery images for the MOREART section
				if(galleryItemsData[i].Length > 2)
				{
					// MoreArt rows with no condition stay available at priority 0.
					bool available = true;
					int priority = 0;
					string imageId = galleryItemsData[i][1];
					string imagePath = galleryItemsData[i][2];
					GalleryImage.EVariationType variation = GalleryImage.EVariationType.None;
					// npc:, standard:, runs: and runsST: are mutually exclusive through else-if;
					// the later "secret:" check is a separate if and can still override
					// availability and priority.
					if(galleryItemsData[i].Length > 3)
					{
						// Handle npc reference
						if(galleryItemsData[i][3].Contains("npc:"))
						{
							galleryItemsData[i][3] = galleryItemsData[i][3].Replace("npc:",String.Empty);
							// Plain NPC cases only set a variation and priority 1 and stay
							// available; the critical cases use priority 2 and lock until the
							// named secret ending appears exactly in the seen list.
							switch(galleryItemsData[i][3])
							{
								// Standard
								case "damien":
									variation = GalleryImage.EVariationType.NpcDamien;
									priority = 1;
									break;
								case "liam":
									variation = GalleryImage.EVariationType.NpcLiam;
									priority = 1;
									break;
								case "miranda":
									variation = GalleryImage.EVariationType.NpcMiranda;
									priority = 1;
									break;
								case "polly":
									variation = GalleryImage.EVariationType.NpcPolly;
									priority = 1;
									break;
								case "scott":
									variation = GalleryImage.EVariationType.NpcScott;
									priority = 1;
									break;
								case "vera":
									variation = GalleryImage.EVariationType.NpcVera;
									priority = 1;
									break;
								case "coach":
									variation = GalleryImage.EVariationType.NpcCoach;
									priority = 1;
									break;
								case "coven":
									variation = GalleryImage.EVariationType.NpcCoven;
									priority = 1;
									break;
								case "hunter":
									variation = GalleryImage.EVariationType.NpcHunter;
									priority = 1;
									break;
								case "prince":
									variation = GalleryImage.EVariationType.NpcPrince;
									priority = 1;
									break;
								case "wolfpack":
									variation = GalleryImage.EVariationType.NpcWolfpack;
									priority = 1;
									break;
								// Critical ending - 1st Calculester
								case "firstcalculester":
									variation = GalleryImage.EVariationType.NpcFirstCalculester;
									priority = 2;
									available = GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName != null && GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName.Contains("secretending_firstcalculester");
									break;
								// Critical ending - Blobert
								case "blobert":
									variation = GalleryImage.EVariationType.NpcBlobert;
									priority = 2;
									available = GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName != null && GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName.Contains("secretending_blobert");
									break;
								// Critical ending - Shopkeeper
								case "shopkeeper":
									variation = GalleryImage.EVariationType.NpcShopkeeper;
									priority = 2;
									available = GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName != null && GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName.Contains("secretending_shopkeeper");
									break;
								// Critical ending - Pheel
								case "pheel":
									variation = GalleryImage.EVariationType.NpcPheel;
									priority = 2;
									// Either of two event names unlocks this image, so seeing just
									// one is enough.
									available = GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName != null && (GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName.Contains("secretending_eel") || GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName.Contains("secretending_eelfail"));
									break;
								// Natural - Calculester (without crit ending)
								case "calculester":
									variation = GalleryImage.EVariationType.NpcCalculester;
									priority = 1;
									break;
								// Natural - zoe (without crit ending)
								case "zoe":
									variation = GalleryImage.EVariationType.NpcZoe;
									priority = 1;
									break;
								// Natural - dahlia (without crit ending)
								case "dahlia":
									variation = GalleryImage.EVariationType.NpcDahlia;
									priority = 1;
									break;
								// Natural - leonard (without crit ending)
								case "leonard":
									variation = GalleryImage.EVariationType.NpcLeonard;
									priority = 1;
									break;
								// Natural - couple (without crit ending)
								case "couple":
									variation = GalleryImage.EVariationType.NpcCouple;
									priority = 1;
									break;
								// Natural - dmitri (without crit ending)
								case "dmitri":
									variation = GalleryImage.EVariationType.NpcDmitri;
									priority = 1;
									break;
								// Natural - cult (without crit ending)
								case "cult":
									variation = GalleryImage.EVariationType.NpcCult;
									priority = 1;
									break;
								// Critical ending - Bellanda
								case "bellanda":
									variation = GalleryImage.EVariationType.NpcBellanda;
									priority = 2;
									available = GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName != null && GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName.Contains("secretending_bellandafamily");
									break;
								// Critical ending - P.S. The Fellow Student
								case "fellowstudent":
									variation = GalleryImage.EVariationType.NpcFellowStudent;
									priority = 2;
									available = GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName != null && GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName.Contains("secretending_fellowstudent");
									break;
								// Critical ending - Norah
								case "norah":
									variation = GalleryImage.EVariationType.NpcNorah;
									priority = 2;
									// This image is gated on "secretending_hunter", not on an
									// event containing its own npc name.
									available = GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName != null && GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName.Contains("secretending_hunter");
									break;
								// Critical ending - Evil ending
								case "evilfaith":
									variation = GalleryImage.EVariationType.NpcEvilFaith;
									priority = 2;
									available = GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName != null && GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName.Contains("secretending_faith");
									break;
								// Critical ending - Old Hope ending
								case "oldhope1":
									variation = GalleryImage.EVariationType.NpcOldHope1;
									priority = 2;
									// The three numbered images in this group share one gate, so
									// they unlock together.
									available = GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName != null && GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName.Contains("secretending_hope");
									break;
								// Critical ending - Old Hope ending
								case "oldhope2":
									variation = GalleryImage.EVariationType.NpcOldHope2;
									priority = 2;
									available = GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName != null && GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName.Contains("secretending_hope");
									break;
								// Critical ending - Old Hope ending
								case "oldhope3":
									variation = GalleryImage.EVariationType.NpcOldHope3;
									priority = 2;
									available = GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName != null && GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName.Contains("secretending_hope");
									break;
								// Critical ending - Gone narrator ending
								case "narratorbody":
									variation = GalleryImage.EVariationType.NpcNarratorBody;
									priority = 2;
									available = GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName != null && GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName.Contains("secretending_narrator");
									break;
								// An unknown npc name leaves the row available with variation None
								// and priority 0.
								default:
									break;
							}
						}
						// Handle standard locations reference
						else if(galleryItemsData[i][3].Contains("standard:"))
						{
							// Location rows sort first and stay available; only the variation tag
							// changes, and an unknown location keeps None.
							priority = 0;
							galleryItemsData[i][3] = galleryItemsData[i][3].Replace("standard:",String.Empty);
							switch(galleryItemsData[i][3])
							{
								case "auditorium":
									variation = GalleryImage.EVariationType.StandardAuditorium;
									break;
								case "class":
									variation = GalleryImage.EVariationType.StandardClass;
									break;
								case "outdoors":
									variation = GalleryImage.EVariationType.StandardOutdoors;
									break;
								case "gym":
									variation = GalleryImage.EVariationType.StandardGym;
									break;
								case "bathroom":
									variation = GalleryImage.EVariationType.StandardBathroom;
									break;
								case "library_bitcoins":
									variation = GalleryImage.EVariationType.StandardLibraryBitcoins;
									break;
								case "library_kickstarter":
									variation = GalleryImage.EVariationType.StandardLibraryKickstarter;
									break;
								case "library_poker":
									variation = GalleryImage.EVariationType.StandardLibraryPoker;
									break;
								case "library_scam":
									variation = GalleryImage.EVariationType.StandardLibraryScam;
									break;
								default:
									break;
							}
						}
						// Handle runs reference
						else if(galleryItemsData[i][3].Contains("runs:"))
						{
							// Run-count rows sort at priority 3, after npc images.
							priority = 3;
							galleryItemsData[i][3] = galleryItemsData[i][3].Replace("runs:",String.Empty);
							int requiredRunsForTheImage = 0;
							try
							{
								// The stripped value must be a plain integer: "runs:5" requires 5
								// finished runs.
								requiredRunsForTheImage = Int32.Parse(galleryItemsData[i][3]);
							}
							catch
							{
								// A value that fails to parse falls back to a threshold of 0.
								requiredRunsForTheImage = 0;
							}
							// The comparison is >=, so with a threshold of 5 the row unlocks on
							// the fifth finished run.
							available = GeneralManager.Instance.Progress_RunsFinished >= requiredRunsForTheImage;
						}
						// Handle runs ST reference
						else if(galleryItemsData[i][3].Contains("runsST:"))
						{
							// Same as "runs:" but counted against the runs finished in the extra
							// content; "runsST:" does not contain "runs:" as a substring, so the
							// earlier branch never takes these rows.
							priority = 3;
							galleryItemsData[i][3] = galleryItemsData[i][3].Replace("runsST:",String.Empty);
							int requiredRunsForTheImage = 0;
							try
							{
								requiredRunsForTheImage = Int32.Parse(galleryItemsData[i][3]);
							}
							catch
							{
								requiredRunsForTheImage = 0;
							}
							// Progress_RunsFinished_DlcST is kept separately from
							// Progress_RunsFinished, so the two thresholds are independent.
							available = GeneralManager.Instance.Progress_RunsFinished_DlcST >= requiredRunsForTheImage;
						}
						// Handle secret endings reference
						if(galleryItemsData[i][3].Contains("secret:"))
						{
							// Secret MoreArt rows follow the Endings secret rule but are forced to
							// priority 0.
							galleryItemsData[i][3] = galleryItemsData[i][3].Replace("secret:",String.Empty);
							if(galleryItemsData[i][3]=="secretending_orgy") // Check through all orgy variations
							{
								available = false;
								if(GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName != null)
								{
									for(int j = 0; j < GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName.Count; j++)
									{
										if(GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName[j].Contains("secretending_orgy") && !GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName[j].Contains("failure"))
										{
											available = true;
											break;
										}
									}
								}
							}
							else // Regular secret endings
							{
								available = GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName != null && GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName.Contains(galleryItemsData[i][3]);
							}
							priority = 0;
						}
					}
					// Add the image
					mImages_MoreArt.Add(imagePath);
					// MoreArt adds a sixth aligned list, the text column, which must be appended
					// for every row so the regrouping below can index it.
					mImagesIds_MoreArt.Add(imageId);
					mAvailableImages_MoreArt.Add(available);
					mVariationImages_MoreArt.Add(variation);
					galleryMoreArtPriorities.Add(priority);
					// We can also add name and text here
					string textOfImage = String.Empty;
					// Column 4 is optional; rows without it store an empty string.
					if(galleryItemsData[i].Length > 4)
					{
						textOfImage = galleryItemsData[i][4];
					}
					mImagesText_MoreArt.Add(textOfImage);
				}
			}
			else if(galleryItemsData[i].Length > 0 && galleryItemsData[i][0] == ">>>FANART")
			{
				// Handle gallery images for the FANART section
				if(galleryItemsData[i].Length > 2)
				{
					// Fanart has no priority and keeps file order; the only recognised condition
					// is "runs:".
					bool available = true;
					string imageId = galleryItemsData[i][1];
					string imagePath = galleryItemsData[i][2];
					GalleryImage.EVariationType variation = GalleryImage.EVariationType.None;
					if(galleryItemsData[i].Length > 3 && galleryItemsData[i][3].Contains("runs:"))
					{
						galleryItemsData[i][3] = galleryItemsData[i][3].Replace("runs:",String.Empty);
						int requiredRunsForTheImage = 0;
						try
						{
							// A non-numeric run count falls back to 0 here too.
							requiredRunsForTheImage = Int32.Parse(galleryItemsData[i][3]);
						}
						catch
						{
							requiredRunsForTheImage = 0;
						}
						// Fanart uses only the base run counter, never the extra-content one.
						available = GeneralManager.Instance.Progress_RunsFinished >= requiredRunsForTheImage;
					}
					// We can also add name and text here
					string authorOfImage = String.Empty;
					string nickOfImage = String.Empty;
					// Author is column 4 and nick column 5; each is optional and defaults to an
					// empty string so both lists stay aligned with the paths.
					if(galleryItemsData[i].Length > 4)
					{
						authorOfImage = galleryItemsData[i][4];
					}
					if(galleryItemsData[i].Length > 5)
					{
						nickOfImage = galleryItemsData[i][5];
					}
					// Six Fanart lists advance together; any new Fanart field needs its own list
					// appended here too.
					mImages_Fanart.Add(imagePath);
					mImagesIds_Fanart.Add(imageId);
					mAvailableImages_Fanart.Add(available);
					mVariationImages_Fanart.Add(variation);
					mImagesAuthor_Fanart.Add(authorOfImage);
					mImagesNick_Fanart.Add(nickOfImage);
				}
			}
			else if(galleryItemsData[i].Length > 0 && galleryItemsData[i][0] == ">>>MONSTERSONA")
			{
				// Handle gallery images for the MONSTERSONAS section
				if(galleryItemsData[i].Length > 2)
				{
					// Monstersona images are always available with no variation, and any column 3
					// is ignored.
					bool available = true;
					string imageId = galleryItemsData[i][1];
					string imagePath = galleryItemsData[i][2];
					GalleryImage.EVariationType variation = GalleryImage.EVariationType.None;
					mImages_Monstersonas.Add(imagePath);
					mImagesIds_Monstersonas.Add(imageId);
					mAvailableImages_Monstersonas.Add(available);
					mVariationImages_Monstersonas.Add(variation);
					// We can also add name and text here
					string textOfImage = String.Empty;
					// The text comes from column 4, so column 3 must be present, even if empty,
					// for text to be read.
					if(galleryItemsData[i].Length > 4)
					{
						textOfImage = galleryItemsData[i][4];
					}
					mImagesText_Monstersonas.Add(textOfImage);
				}
			}
		}

		// Sorting all items based on priorities
		List<string> galleryImagesEndings = new List<string>();
		// Temporary lists collect the regrouped Endings; all four are filled in the same order so
		// alignment survives.
		List<string> galleryImagesEndingsId = new List<string>();
		List<bool> galleryImagesEndingsAvailability =  new List<bool>();
		List<GalleryImage.EVariationType> galleryImagesEndingsVariation = new List<GalleryImage.EVariationType>();
		// A stable bucket pass: for each priority 0 to 4 it scans every image and copies those
		// with that priority, keeping file order within a bucket. For example priorities [4,0,3,0]
		// yield original indices 1, 3, 2, 0. A priority outside 0 to 4 would drop the image, so
		// any new priority value must be inside this loop's range.
		for(int i = 0; i <= 4; i++)
		{
			for(int j = 0; j < galleryEndingsPriorities.Count; j++)
			{
				if(galleryEndingsPriorities[j] == i)
				{
					galleryImagesEndings.Add(mImages_Endings[j]);
					galleryImagesEndingsId.Add(mImagesIds_Endings[j]);
					galleryImagesEndingsAvailability.Add(mAvailableImages_Endings[j]);
					galleryImagesEndingsVariation.Add(mVariationImages_Endings[j]);
				}
			}
		}
		// The sorted lists replace the member fields only after the scan, because the loop above
		// reads the unsorted members by index.
		mImages_Endings = galleryImagesEndings;
		mImagesIds_Endings = galleryImagesEndingsId;
		mAvailableImages_Endings = galleryImagesEndingsAvailability;
		mVariationImages_Endings = galleryImagesEndingsVariation;
		// Sorting all items based on priorities
		List<string> galleryImagesPolaroids = new List<string>();
		List<string> galleryImagesPolaroidsId = new List<string>();
		List<bool> galleryImagesPolaroidsAvailability =  new List<bool>();
		List<GalleryImage.EVariationType> galleryImagesPolaroidsVariation = new List<GalleryImage.EVariationType>();
		// Polaroid priorities assigned above are 0 to 3, matching this loop's upper bound.
		for(int i = 0; i <= 3; i++)
		{
			for(int j = 0; j < galleryPolaroidsPriorities.Count; j++)
			{
				if(galleryPolaroidsPriorities[j] == i)
				{
					galleryImagesPolaroids.Add(mImages_Polaroids[j]);
					galleryImagesPolaroidsId.Add(mImagesIds_Polaroids[j]);
					galleryImagesPolaroidsAvailability.Add(mAvailableImages_Polaroids[j]);
					galleryImagesPolaroidsVariation.Add(mVariationImages_Polaroids[j]);
				}
			}
		}
		// Swapped after the scan for the same reason as Endings: the scan reads the old lists by
		// index.
		mImages_Polaroids = galleryImagesPolaroids;
		mImagesIds_Polaroids = galleryImagesPolaroidsId;
		mAvailableImages_Polaroids = galleryImagesPolaroidsAvailability;
		mVariationImages_Polaroids = galleryImagesPolaroidsVariation;
		// Sorting all items based on priorities
		List<string> galleryImagesMoreArt = new List<string>();
		List<string> galleryImagesMoreArtId = new List<string>();
		List<bool> galleryImagesMoreArtAvailability =  new List<bool>();
		List<GalleryImage.EVariationType> galleryImagesMoreArtVariation = new List<GalleryImage.EVariationType>();
		List<string> galleryTextsMoreArt = new List<string>();
		// MoreArt priorities are 0 to 3, and the text list is regrouped with the others so each
		// image keeps its caption.
		for(int i = 0; i <= 3; i++)
		{
			for(int j = 0; j < galleryMoreArtPriorities.Count; j++)
			{
				if(galleryMoreArtPriorities[j] == i)
				{
					galleryImagesMoreArt.Add(mImages_MoreArt[j]);
					galleryImagesMoreArtId.Add(mImagesIds_MoreArt[j]);
					galleryImagesMoreArtAvailability.Add(mAvailableImages_MoreArt[j]);
					galleryImagesMoreArtVariation.Add(mVariationImages_MoreArt[j]);
					galleryTextsMoreArt.Add(mImagesText_MoreArt[j]);
				}
			}
		}
		// Fanart and Monstersona lists are not regrouped and keep file order.
		mImages_MoreArt = galleryImagesMoreArt;
		mImagesIds_MoreArt = galleryImagesMoreArtId;
		mAvailableImages_MoreArt = galleryImagesMoreArtAvailability;
		mVariationImages_MoreArt = galleryImagesMoreArtVariation;
		mImagesText_MoreArt = galleryTextsMoreArt;
	}
	
	// Check if the special ending is seen and can be shown within the gallery screen
	private bool CheckSpecialEnding(string aEndingInfo, ref GalleryImage.EVariationType aVariation)
	{
		// Returns whether a special ending has been seen, defaulting to false; aVariation is
		// changed only by the ghost case when a matching event exists and by the critical-ending
		// case, and is otherwise left as the caller passed it.
		bool available = false;
		// The key must be the exact special name with its prefix already removed; unknown names
		// reach default and return false.
		switch(aEndingInfo)
		{
		// Mirrors the Endings ghost case: the result is true if any ghost event without "failure"
		// was seen, and mGhostSuccessNpcs is rebuilt as a side effect.
		case "ghost":
			// Reset here as well, so whichever ghost row is parsed last, Ending or Polaroid,
			// leaves the list built from the same progress data.
			mGhostSuccessNpcs = new List<string>();
			if(GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName != null)
			{
				for(int j = 0; j < GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName.Count; j++)
				{
					if(GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName[j].Contains("secretending_ghost") && !GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName[j].Contains("failure"))
					{
						available = true;
						aVariation = GalleryImage.EVariationType.GhostSuccess;
						// Collect it to use later when all standard stories are over
						string npcName = GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName[j].Substring(GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName[j].LastIndexOf('_')+1).ToLower();
						if(!mGhostSuccessNpcs.Contains(npcName) && npcName != "none")
						{
							mGhostSuccessNpcs.Add(npcName);
						}
					}
				}
			}
			// Success-ending NPC names are added even when no ghost event was seen, so the list
			// can be non-empty while this call returns false.
			if(GeneralManager.Instance.Progress_SuccessEndingsSeenAllTime_Npc != null)
			{
				for(int j = 0; j < GeneralManager.Instance.Progress_SuccessEndingsSeenAllTime_Npc.Count; j++)
				{
					// Collect it to use later when all standard stories are over
					string npcName = GeneralManager.Instance.Progress_SuccessEndingsSeenAllTime_Npc[j].ToLower();
					if(!mGhostSuccessNpcs.Contains(npcName) && npcName != "none")
					{
						mGhostSuccessNpcs.Add(npcName);
					}
				}
			}
			break;
		// Exact-match critical endings; this case list is shorter than the Endings switch, so
		// other critical names reach default and return false here.
		case "secretending_zgord":
		case "secretending_coven":
		case "secretending_calculester":
		case "secretending_blobert":
		case "secretending_shopkeeper":
			available = GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName != null && GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName.Contains(aEndingInfo);
			// The variation is set whether or not the ending was seen, so the caller gets
			// SuccessEnding even for a locked image.
			aVariation = GalleryImage.EVariationType.SuccessEnding;
			break;
		// Prank ending
		case "secretending_prankmasterz":
			// Any recorded prankster event without "failure" in its name makes the ending count as
			// seen.
			if(GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName != null)
			{
				for(int j = 0; j < GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName.Count; j++)
				{
					if(GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName[j].Contains("secretending_prankmasterz") && !GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName[j].Contains("failure"))
					{
						available = true;
						break;
					}
				}
			}
			break;
		// Eel ending
		case "secretending_eelfail":
			// No "failure" exclusion here; any event name containing "secretending_eelfail"
			// counts.
			if(GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName != null)
			{
				for(int j = 0; j < GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName.Count; j++)
				{
					if(GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName[j].Contains("secretending_eelfail"))
					{
						available = true;
						break;
					}
				}
			}
			break;
		// Orgy events are recorded in several variants, so any one without "failure" is enough.
		case "secretending_orgy":
			if(GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName != null)
			{
				for(int j = 0; j < GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName.Count; j++)
				{
					if(GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName[j].Contains("secretending_orgy") && !GeneralManager.Instance.Progress_SecretEndingsSeenAllTime_EventName[j].Contains("failure"))
					{
						available = true;
						break;
					}
				}
			}
			break;
		// Unknown names keep available false and leave aVariation untouched.
		default:
			break;
		}
		// The caller stores this value as the image's availability.
		return available;
	}
}
