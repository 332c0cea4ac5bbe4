/*
 * Appends the fixed notice lines to the help label at start; each already ends in a newline and
 * gets another, so entries are separated by a blank line.
 */
using UnityEngine;

[System.Serializable]
public class HelpMessage : MonoBehaviour {
	public UILabel help;
	
	private string[] helpText = new string[]{
		"▼このゲームは、すべて無料でプレイできます。\n", 
		"▼登場する鳥の学名は『日本鳥類目録改訂第７版』に基づいています。\n", 
		"▼登場する鳥の形態、行動、色彩、出現頻度、解説等は、ゲームの表現上のもので、実際とずいぶん違います。\n", 
		"▼ゲーム中、バードケーキに混ぜているエサは、実際の鳥が食べるエサではない場合があります。\n", 
		"▼野鳥に餌を与えることは、法令等によって制限されていることがあります。\n野鳥観察はルール・マナーを守って楽しく行いましょう！"};
	
	public virtual void Start () {
		foreach(string text in helpText) help.text += text + "\n";
	}
	
	public virtual void Update () {
		
	}
	
	public virtual void Main (){}
}
