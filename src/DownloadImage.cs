/*
 * Downloads a text reply, reads a link and an image address from it, names this object after the
 * link, then downloads the image and sends it as a sprite to DownloadedSprite.
 */
using UnityEngine;
using System.Collections;

public class DownloadImage : MonoBehaviour {
	public string url="content.example/tabligh/gettabligh.php";
	IEnumerator Start () {
		WWW www=new WWW(url);
		yield return www;
		print (www.text);
		string[] parts=www.text.Split('#');
		if(parts.Length < 2 || parts[0].Length < 4) yield break;
		string link=parts[0].Remove(0,4);
		link="http://"+link;
		
		transform.name=link;
		url=parts[1];
		www=new WWW(url);
		StartCoroutine(SetSprite(www));
	}
	IEnumerator SetSprite ( WWW www ) {
		yield return www;
		Sprite sprite=Sprite.Create(www.texture , new Rect(0 , 0 , www.texture.width , www.texture.height) , new Vector2(.5f , 0) ,100.0f);
		SendMessage("DownloadedSprite" , sprite);
		
		
	}

}
