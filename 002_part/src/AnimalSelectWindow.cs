/*
 * Shows a dialog of animal buttons, marks one animal as selected and hands it to a caller when
 * confirmed. Open shows only the requested animals, centres the grid, selects the first shown
 * animal and opens the dialog with OnClickDialogButton as its handler. Button number 0 confirms,
 * and any other number selects the animal with that value.
 */
using System;
using System.Linq;

using UnityEngine;

public class AnimalSelectWindow : MonoBehaviour
{
	[SerializeField] DialogBase dialog;
	[SerializeField] UIButton[] animalButtons;
	[SerializeField] UISprite[] animalIcons;
	[SerializeField] UIGrid animalIconsGrid;
	
	/// <summary>
	/// The animal number fills {0}: for animal 3 the normal sprite is panel103_0001 and the
	/// selected sprite is icon103_0008.
	/// </summary>
	const string animalSpriteNameFormat = "panel10{0}_0001";
	const string sleepSpriteNameFormat = "icon10{0}_0008";
	
	/// <summary>
	/// Zero means nothing is selected yet. Animal values start at 1 because icons and buttons are
	/// indexed by value minus one.
	/// </summary>
	Global.AnimalType selectingAnimal;
	Action<Global.AnimalType> decideCallback;
	
	
	void OnClickDialogButton( int no )
	{
		// YESボタン
		if( no == 0  )
		{
			SoundManager.PlaySE( SoundManager.eSeResource.Decide );
			// Confirming only reports the choice; the dialog stays open until Close is called.
			if ( decideCallback != null ) decideCallback( selectingAnimal );
		}
		// 選択ボタン
		else
		{
			SoundManager.PlaySE( SoundManager.eSeResource.Select );
			this.SelectAnimal( no );
		}
	}
	
	
	void SelectAnimal( int no )
	{
		// 前選択していた動物の表示を通常に戻す
		var beforeAnimalSprite = animalIcons[ (int)selectingAnimal - 1 ];
		beforeAnimalSprite.spriteName = String.Format( animalSpriteNameFormat, (int)selectingAnimal );
		beforeAnimalSprite.transform.localScale = Global.GetDefaultScale( beforeAnimalSprite );
		
		// 新しく選択した動物の表示を「Sleep」状態に変更する
		var afterAnimalSprite = animalIcons[ no - 1 ];
		afterAnimalSprite.spriteName = String.Format( sleepSpriteNameFormat, no );
		afterAnimalSprite.transform.localScale = Global.GetDefaultScale( afterAnimalSprite );
		
		// 選択番号入れ替え
		selectingAnimal = (Global.AnimalType)no;
	}
	
	
	public void Open( Global.AnimalType[] showAnimals, Action<Global.AnimalType> decideCallback, Action openCallBack )
	{
		this.decideCallback = decideCallback;
		
		// 表示する動物ボタンの設定
		foreach( var button in animalButtons ) button.gameObject.SetActive( false );
		foreach( var animalType in showAnimals ) animalButtons[ (int)animalType - 1 ].gameObject.SetActive( true );
		animalIconsGrid.Reposition();
		
		// 表示するボタンの数に応じてグリッドがセンタリングされるように座標を調整
		var pos = animalIconsGrid.transform.localPosition;
		// Centres n cells on the origin: with cellWidth 100 and 3 animals, x = -150 + 50 = -100,
		// so the cells sit at -100, 0 and 100.
		pos.x = -( animalIconsGrid.cellWidth * showAnimals.Length ) / 2 + animalIconsGrid.cellWidth / 2;
		animalIconsGrid.transform.localPosition = pos;
		
		// 表示している動物達の先頭動物を選択中動物とする
		if( this.selectingAnimal == 0 ) this.selectingAnimal = showAnimals[ 0 ];	// 初回のみ（前回の選択は SelectAnimal で通常に戻す）
		this.SelectAnimal( (int)showAnimals[ 0 ] );
		
		// ダイアログ開始
		dialog.Open( this.OnClickDialogButton, openCallBack );
	}
	
	
	public void Close(Action callBack)
	{
		dialog.Close( callBack );
	}
}
