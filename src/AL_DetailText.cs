/*
 * Static string helpers for detail panes: hard line wrapping, a status block for avatars, and the
 * love-point text for presents. Nothing here keeps state between calls.
 */
using UnityEngine;

//詳細表示だけのデコレータ
public class AL_DetailText {
	//文字列s内に改行コードを含めることを前提とした改行指示の関数
	//行の文字数がnumを越えたときに改行コードを挿入する
	public static string getAutoEnterCode(string text, int num) {
		string answer = string.Empty;
		if (text == null) {
			return string.Empty;
		}
		string line_content = string.Empty;
		for (int i = 0; i < text.Length; i++) {
			string content = text.Substring(i,1);
			if (content == "\n") {
				answer += line_content + "\n";
				line_content = string.Empty;
				continue;
			}
			if (line_content.Length == num) {
				answer += line_content + "\n";
				line_content = string.Empty;
			}
			line_content += content;
		}
		//終端から変更箇所より右を文字列に追加
		answer += line_content;
		return answer;
	}

	/// <summary>
	/// values needs at least four entries. The result is the base text, then a line with cute and
	/// sexy, then a line with cool and celeb.
	/// </summary>
	public static string avatarDetailText(string baseDetailText, int[] values) {
		string text;
		string cute_text = status_format ("キュート", values[0]);
		string sexi_text = status_format ("セクシー", values[1]);
		string cool_text = status_format ("クール", values [2]);
		string celeb_text = status_format ("セレブ", values [3]);
		text = string.Format ("{0}\n{1},{2}\n{3},{4}", baseDetailText, cute_text, sexi_text, cool_text, celeb_text);
		return text;
	}

	//おみやげをあげるときのセリフ
	public static string presentDetailText(string baseDetailText, int additional_love_point) {
		return presentDetailText(baseDetailText, additional_love_point, null, null);
	}
	
	public static string presentDetailText(string baseDetailText, int additional_love_point, 
	                                       int[] equip_avatar_status, float[] fetishs) {
		string text;
		// A point value of zero or less returns the base text unchanged, with no bonus line.
		if (additional_love_point > 0) {
			string line_one = string.Format("キュン +{0}", additional_love_point);
			if (equip_avatar_status != null && fetishs != null) {
				//装備アバターボーナスポイント
				float[] equip_avatar_bonus = new float[4];
				for (int i = 0; i < 4; ++i) {
					equip_avatar_bonus[i] = equip_avatar_status[i] * fetishs[i];
				}
				int tmp_all = (int)(equip_avatar_bonus[0] + equip_avatar_bonus[1] + equip_avatar_bonus[2] + equip_avatar_bonus[3]);
				
				//アバターボーナスで増加したキュン
				int bonus_up_love_point = additional_love_point * tmp_all / 100;
				
				string line_three = string.Format("アバターボーナスポイント +{0}", bonus_up_love_point);
				text = string.Format("{0}\n{1}\n{2}"
				                     , baseDetailText, line_one, line_three);
			} else {
				text = string.Format("{0}\n{1}", 
				                     baseDetailText, line_one);
			}
		} else {
			text = baseDetailText;
		}
		return text;
	}

	//アバター能力値表示用文字変換
	private static string status_format(string status_name, int val) {
		string text;
		string extra_space = string.Empty;
		// The digits are padded to width 3 after the sign, so 5 becomes "+  5" and -12 becomes "-
		// 12". Four or more digits get no padding.
		string digits = val.ToString().TrimStart('-');
		int extra_count = 3 - digits.Length;
		for (int i = 0; i < extra_count; i++) {
			extra_space += " ";
		}
		
		text = string.Format ("{0} {1}{2}{3}", status_name, val >= 0 ? "+" : "-", extra_space, digits);
		return text;
	}
}
