/*
 * Builds the game's display strings. The Combine methods join pieces in one shared StringBuilder,
 * which each call empties before use. The path methods put fixed folder prefixes in front of names
 * or numbers. The text methods fill localized templates from Global tables and TCDataMgr data. The
 * three effect methods read integer values as tenths and share one type/subtype switch, but give a
 * full sentence, a next-level value, or a signed "+" delta.
 */
using UnityEngine;
using System.Text;
using System.Security.Cryptography;

public class StringCombineMgr : Singleton<StringCombineMgr>
{
	public const string PATH_MODULE_BASE = "none";
	public const string PATH_MODULE_PRE = "Module/";
	public const string PATH_TOOL_PRE = "Tool/";
	public const string PATH_FOOD_PRE = "FoodIcon/step";
	public const string PATH_CARD_PRE = "CardImg/Card";
	public const string PATH_CITYROUND_PRE = "CityRound/";
	public const string PATH_CITY_PRE = "CityImg/";
	public const string PATH_RES_PRE = "Cont/";
	
	/// <summary>
	/// One buffer shared by all Combine calls; each call sets Length to 0 first, so no text from an
	/// earlier call is left in the result.
	/// </summary>
	private System.Text.StringBuilder sbCombine;

	public StringCombineMgr(){
		sbCombine = new System.Text.StringBuilder(64);
	}

	public string CombineAllString(params string[] strs)
	{
		// Null entries are skipped, so ("a", null, "b") gives "ab"; an empty array gives "".
		sbCombine.Length = 0;

		for(int i = 0; i < strs.Length; i++)
		{
			if(strs[i] != null)
			{
				sbCombine.Append(strs[i]);
			}
		}
		return sbCombine.ToString();
	}

	/// <summary>
	/// A newline goes only between non-null entries: bappended records whether text has been
	/// written yet, so {null, "a", null, "b"} gives "a\nb" with no leading newline.
	/// </summary>
	public string CombineAllStringLinebreak(string[] strs)
	{
		bool bappended = false;

		sbCombine.Length = 0;

		for(int i = 0; i < strs.Length; i++)
		{
			if(strs[i] != null)
			{
				if(bappended){
					sbCombine.Append("\n");
				}
				else{
					bappended = true;
				}

				sbCombine.Append(strs[i]);
			}
		}
		return sbCombine.ToString();
	}

	/// <summary>
	/// Append(object) adds each value's string form, so ("Lv", 3) gives "Lv3"; null entries are
	/// skipped as above.
	/// </summary>
	public string CombineAll(params object[] objs)
	{
		sbCombine.Length = 0;
		
		for(int i = 0; i < objs.Length; i++)
		{
			if(objs[i] != null)
			{
				sbCombine.Append(objs[i]);
			}
		}
		return sbCombine.ToString();
	}

	/// <summary>
	/// type indexes Global.AR_STR_NAME, so it must be in range; a null or empty name gives the
	/// fixed "trans" and skips the lookup.
	/// </summary>
	public string CombineModulePath(int type, string modulename)
	{
		if(modulename != null && modulename.Length > 0)
		{
			return PATH_MODULE_PRE + Global.AR_STR_NAME[type] + "/" + modulename;
		}
		else
		{
			return "trans";
		}
	}

	/// <summary>
	/// Concatenation turns the numbers into text: (2, 7) gives "Tool/2/7".
	/// </summary>
	public string CombineToolPath(int itype, int index)
	{
		return PATH_TOOL_PRE + itype + "/" + index;
	}

	public string CombineFoodPath(int step, string foodname)
	{
		// The step number is joined to the folder prefix: (1, "egg") gives "FoodIcon/step1/egg".
		return PATH_FOOD_PRE + step + "/" + foodname;
	}

	/// <summary>
	/// Type 1 puts istep into the folder name: ("a", 1, 2) gives "CardImg/CardFood2/a". Type 2 uses
	/// CardCity, and any other type uses "CardImg/Card/". istep is read only for type 1.
	/// </summary>
	public string CombineCardPath(string strpath, int itype, int istep = 0)
	{
		switch(itype)
		{
		case 1:
			return "CardImg/CardFood" + istep + "/" + strpath;

		case 2:
			return "CardImg/CardCity/" + strpath;

		default:
			return "CardImg/Card/" + strpath;
		}
	}

	public string CombineCityRoundPath(string strpath)
	{
		return PATH_CITYROUND_PRE + strpath;
	}

	public string CombineCityPath(string strpath)
	{
		return PATH_CITY_PRE + strpath;
	}

	public string CombineResPath(int icont)
	{
		return PATH_RES_PRE + icont;
	}

	/// <summary>
	/// condindex picks a localized template from Global.AR_Cond, and the value fills its first
	/// placeholder.
	/// </summary>
	public string GetCondText(int condindex, ulong condvalue)
	{
		return string.Format(LocalizationText.GetText(Global.AR_Cond[condindex]), condvalue);
	}

	/// <summary>
	/// For condition 18, condvalue indexes TCDataMgr's resDataList, and that entry's localized name
	/// goes into the template instead of the number; every other index inserts the number itself.
	/// </summary>
	public string GetCondText(int condindex, int condvalue)
	{
		string str = null;
		
		switch(condindex)
		{
			case 18:
			{
				str = string.Format(LocalizationText.GetText(Global.AR_Cond[condindex]), LocalizationText.GetText(TCDataMgr.Instance.resDataList[condvalue].Name));
				return str;
			}
		}
		
		str = string.Format(LocalizationText.GetText(Global.AR_Cond[condindex]), condvalue);
		return str;
	}

	/// <summary>
	/// Uses template 29 with four placeholders: the target, the step shown one-based (istep 0 is
	/// shown as 1), the localized food name, and the progress capped at the target (target 5,
	/// current 8 shows 5).
	/// </summary>
	public string GetFoodCondText(int condvalue, int curvalue, int istep, int foodindex)
	{
		return string.Format(LocalizationText.GetText(Global.AR_Cond[29]), 
		                     condvalue, istep + 1, 
		                     LocalizationText.GetText(TCDataMgr.Instance.foodDataList[foodindex].Name), 
		                     (curvalue >= condvalue ? condvalue:curvalue));
	}

	public string GetEfcText(int iefctype, int isubtype, int ivalue)
	{
		// A negative type or subtype, or a value of zero or less, returns null; a type not in the
		// switch also leaves s null.
		if(iefctype < 0 || isubtype < 0 || ivalue <= 0)
		{
			return null;
		}

		// Values are stored in tenths: 25 becomes 2.5. "#,0.#" adds group separators and shows at
		// most one decimal, so 12345 shows as "1,234.5" and 20 as "2".
		float fvalue = (float)ivalue / 10;
		string s = null;
		string str = null;

		switch(iefctype)
		{
		case 0:
			{
				switch(isubtype)
				{
				// Subtype 5 shows the raw integer, not tenths: 25 shows as "25".
				case 5:
					{
						str = string.Format("{0:#,0.#}", ivalue); 
					} 
					break;
				
				default:
					{
						str = string.Format("{0:#,0.#}", fvalue);
					} 
					break;
				}

				s = string.Format(LocalizationText.GetText(Global.AR_EfcKitchen[isubtype]), str);
			}
			break;

		// For types 20 and 21, isubtype indexes foodDataList to name the food, and the template is
		// always element 0 of its array.
		case 20:
			{
				str = string.Format("{0:#,0.#}", fvalue);
				s = string.Format(LocalizationText.GetText(Global.AR_EfcFReward[0]), str, LocalizationText.GetText(TCDataMgr.Instance.foodDataList[isubtype].Name));
			}
			break;

		case 21:
			{
				str = string.Format("{0:#,0.#}", fvalue);
				s = string.Format(LocalizationText.GetText(Global.AR_EfcFHp[0]), str, LocalizationText.GetText(TCDataMgr.Instance.foodDataList[isubtype].Name));
			}
			break;

		case 1:
			{
				switch(isubtype)
				{
				// "#,0" shows no decimal, so subtype 3 shows a whole number: 30 becomes 3.0 and
				// shows as "3".
				case 3:
					{
						str = string.Format("{0:#,0}", fvalue);
					} 
					break;

				default:
					{
						str = string.Format("{0:#,0.#}", fvalue);
					} 
					break;
				}

				s = string.Format(LocalizationText.GetText(Global.AR_EfcManage[isubtype]), str);
			}
			break;

		case 16:
		{
			str = string.Format("{0:#,0.#}", fvalue);
			s = string.Format(LocalizationText.GetText(Global.AR_EfcMMoneyN[isubtype]), str);
		}
		break;

		case 17:
		{
			str = string.Format("{0:#,0.#}", fvalue);
			s = string.Format(LocalizationText.GetText(Global.AR_EfcMTime[isubtype]), str);
		}
		break;
		
		case 4:
			{
				str = string.Format("{0:#,0.#}", fvalue);
				s = string.Format(LocalizationText.GetText(Global.AR_EfcPrestige[isubtype]), str);
			}
			break;

		case 7:
			{
				// These skill subtypes show the raw integer; all other skill subtypes show tenths.
				switch(isubtype)
				{
				case 5:
				case 6:
				case 7:
				case 8:
				case 10:
				case 13:
					{
						str = string.Format("{0:#,0}", ivalue);
					} 
					break;
					
				default:
					{
						str = string.Format("{0:#,0.#}", fvalue);
					} 
					break;
				}

				s = string.Format(LocalizationText.GetText(Global.AR_EfcSkill[isubtype]), str);
			}
			break;
			
		case 9:
			{
				switch(isubtype)
				{
				case 1:
					{
						str = string.Format("{0:#,0.#}", fvalue);
					} 
					break;
					
				default:
					{
						str = string.Format("{0:#,0.#}", fvalue);
					} 
					break;
				}
				
				s = string.Format(LocalizationText.GetText(Global.AR_EfcMission[isubtype]), str);
			}
			break;
		}

		return s;
	}

	/// <summary>
	/// Uses the same input check as GetEfcText but returns "-" instead of null, so the caller
	/// always gets a display string for bad input.
	/// </summary>
	public string GetEfcTextNextLv(int iefctype, int isubtype, int ivalue)
	{
		if(iefctype < 0 || isubtype < 0 || ivalue <= 0)
		{
			return "-";
		}

		float fvalue = (float)ivalue / 10;
		string s = null;
		
		switch(iefctype)
		{
		case 0:
			{
				switch(isubtype)
				{
				case 5:
					{
						// The "%" is outside the placeholder, so it is literal text and does not
						// scale the value: 25 shows as "25%".
						s = string.Format("{0:#,0}%", ivalue); 
					} 
					break;
					
				default:
					{
						s = string.Format("{0:#,0.#}%", fvalue);
					} 
					break;					
				}
			}
			break;
			
		case 20:
			{
				s = string.Format("{0:#,0.#}%", fvalue);
			}
			break;
			
		case 21:
			{
				s = string.Format("{0:#,0.#}%", fvalue);
			}
			break;
			
		case 1:
			{
				switch(isubtype)
				{
				case 3:
					{
						// Multiplier subtypes put "x" before the tenths value: 15 shows as "x1.5".
						s = string.Format("x{0:#,0.#}", fvalue);
					} 
					break;
					
				default:
					{
						s = string.Format("{0:#,0.#}%", fvalue);
					} 
					break;
				}
			}
			break;
			
		case 16:
			{
				s = string.Format("x{0:#,0.#}", fvalue);
			}
			break;
			
		case 17:
			{
				s = string.Format("{0:#,0.#}%", fvalue);
			}
			break;
			
		case 4:
			{
				s = string.Format("{0:#,0.#}%", fvalue);
			}
			break;
			
		case 7:
			{
				switch(isubtype)
				{
				// Here 5, 6, 7 and 13 get an "s" suffix on the raw value (30 shows as "30s"),
				// while 8 and 10 show the raw number alone.
				case 5:
				case 6:
				case 7:
				case 13:
					{
						s = string.Format("{0:#,0}s", ivalue);
					} 
					break;
					
				case 8:
				case 10:
					{
						s = string.Format("{0:#,0}", ivalue);
					} 
					break;

				default:
					{
						s = string.Format("{0:#,0.#}%", fvalue);
					} 
					break;
				}
			}
			break;
			
		case 9:
			{
				switch(isubtype)
				{
				case 1:
					{
						s = string.Format("x{0:#,0.#}", fvalue);
					} 
					break;
					
				default:
					{
						s = string.Format("{0:#,0.#}%", fvalue);
					} 
					break;
				}				
			}
			break;
		}

		// Whatever value text was built goes into the localized "all_nextlevelefc" template; an
		// unmatched type passes null, which fills the placeholder with empty text.
		s = string.Format(LocalizationText.GetText("all_nextlevelefc"), s);
		return s;
	}

	/// <summary>
	/// Builds the signed bonus form without a template. Bad input returns "-", and an unmatched
	/// type returns null.
	/// </summary>
	public string GetEfcTextAdd(int iefctype, int isubtype, int ivalue)
	{
		if(iefctype < 0 || isubtype < 0 || ivalue <= 0)
		{
			return "-";
		}
		
		float fvalue = (float)ivalue / 10;
		string s = null;
		
		switch(iefctype)
		{
		case 0:
			{
				switch(isubtype)
				{
				case 5:
					{
						// Subtype 5 again uses the raw value, with a plus sign and percent: 25
						// shows as "+25%".
						s = string.Format("+{0:#,0.#}%", ivalue); 
					} 
					break;
					
				default:
					{
						s = string.Format("+{0:#,0.#}%", fvalue);
					} 
					break;					
				}
			}
			break;
			
		case 20:
			{
				s = string.Format("+{0:#,0.#}%", fvalue);
			}
			break;
			
		case 21:
			{
				s = string.Format("+{0:#,0.#}%", fvalue);
			}
			break;
			
		case 1:
			{
				switch(isubtype)
				{
				case 3:
					{
						// No percent sign and no decimal here: 30 becomes 3.0 and shows as "+3".
						s = string.Format("+{0:#,0}", fvalue);
					} 
					break;
					
				default:
					{
						s = string.Format("+{0:#,0.#}%", fvalue);
					} 
					break;
				}
			}
			break;
			
		case 16:
			{
				s = string.Format("+{0:#,0.#}%", fvalue);
			}
			break;
			
		case 17:
			{
				s = string.Format("+{0:#,0.#}%", fvalue);
			}
			break;
			
		case 4:
			{
				s = string.Format("+{0:#,0.#}%", fvalue);
			}
			break;
			
		case 7:
			{
				switch(isubtype)
				{
				case 5:
				case 6:
				case 7:
				case 13:
					{
						s = string.Format("+{0:#,0}s", ivalue);
					} 
					break;
					
				case 8:
				case 10:
					{
						s = string.Format("+{0:#,0}", ivalue);
					} 
					break;
					
				default:
					{
						s = string.Format("+{0:#,0.#}%", fvalue);
					} 
					break;
				}
			}
			break;
			
		case 9:
			{
				switch(isubtype)
				{
				case 1:
					{
						s = string.Format("+{0:#,0.#}%", fvalue);
					} 
					break;
					
				default:
					{
						s = string.Format("+{0:#,0.#}%", fvalue);
					} 
					break;
				}				
			}
			break;
		}
		
		return s;
	}
}
