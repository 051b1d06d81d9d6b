using System;
using System.IO;
using System.Xml.Serialization;
using System.Text;

namespace peltevo.SportPro3.Data
{
	/// <summary>
	/// Classe Config para Drills.
	/// </summary>
	/// <remarks>
	/// Esta classe configura o visual da representacao dos objetos de Drill. 
	/// As config de Legendas são relacionadas a apresentacao do texto em volta dos objetos.
	/// </remarks>
	public class DrillConfig
	{
		#region valores
		private bool bShowPlayerLabels;
		private bool bShowLabelsBall;
		private bool bShowLineLabels;
		private bool bShowMakerLabels;
		private bool bShowLabelItems;
		private bool bShowLabelItemsPlay;
		
		private bool bShowLines;
		private string sFontFace;
		private float fFontSize;
		
		private bool bColouredLines;
		private float iLineWidth;
		private float fImageScale;
		private int colourSelect;
		private int colourFont;
		
		private bool bCanShowStick;
		private bool _playLoop;
		
		private enBaseLineMode _baseLineMode;
		
		private bool bShowFreeLines;
		private bool bShowOwners;
		private bool bShowTags;
		private bool bShowDelay;
		private bool bShowZones;
		
		private int iAlpha;
		private int iFreelineAlpha;
		private int iAlphaLabels;
		
		private bool bIsPlaying;
		private bool bIsPrinting;
		
		private bool bShowAsIntro;
		#endregion
		
		#region cores play
		bool bShowLinesPlay;
		bool bShowFreeLinesPlay;
		bool bShowZonesPlay;
		
		bool bShowPlayerLabelsPlay;
		bool bShowLabelsBallPlay;
		bool bShowLineLabelsPlay;
		bool bShowMakerLabelsPlay;
		
		bool bShowImages;
		bool bShowImagesPlay;
		
		enPlayLineMode iPlayLineMode;
		#endregion
		
		#region Propriedades
		/// <summary>
		/// Linha de base a mostrar
		/// </summary>
		public enBaseLineMode BaseLineMode { 
			get{ return _baseLineMode; } 
			set{ _baseLineMode = value; } }
		
		/// <summary>
		/// Cor de seleção dos objetos.
		/// </summary>
		public int SelectColour {get{return colourSelect;} set{colourSelect = value;}}
		
		#region Legendas
		/// <summary>
		/// Mostrar legenda em Players.
		/// </summary>
		public bool ShowLabelPlayers {get{return bShowPlayerLabels;} set{bShowPlayerLabels = value;}}
		
		/// <summary>
		/// Mostrar em Bolas.
		/// </summary>
		public bool ShowLabelBalls {get{return bShowLabelsBall;} set{bShowLabelsBall = value;}}
		
		/// <summary>
		/// Mostrar em Linhas.
		/// </summary>
		public bool ShowLabelLines {get{return bShowLineLabels;} set{bShowLineLabels = value;}}
		
		/// <summary>
		/// Mostrar em marcas.
		/// </summary>
		public bool ShowLabelMakers {get{return bShowMakerLabels;} set{bShowMakerLabels = value;}}
		#endregion
		
		#region LabelsPlay
		/// <summary>
		/// Mostrar legenda em Players na play.
		/// </summary>
		public bool ShowLabelPlayersPlay {get{return bShowPlayerLabelsPlay;} set{bShowPlayerLabelsPlay = value;}}
		
		/// <summary>
		/// Mostrar em Bolas na play.
		/// </summary>
		public bool ShowLabelBallsPlay {get{return bShowLabelsBallPlay;} set{bShowLabelsBallPlay = value;}}
		
		/// <summary>
		/// Mostrar em Linhas na play.
		/// </summary>
		public bool ShowLabelLinesPlay {get{return bShowLineLabelsPlay;} set{bShowLineLabelsPlay = value;}}
		
		/// <summary>
		/// Mostrar em marcas na play.
		/// </summary>
		public bool ShowLabelMakersPlay {get{return bShowMakerLabelsPlay;} set{bShowMakerLabelsPlay = value;}}
		#endregion
		/// <summary>
		/// Mostrar linhas do desenho.
		/// </summary>
		public bool ShowLines {get{return bShowLines;} set{bShowLines = value;}}
		
		/// <summary>
		/// Mostrar zonas do desenho.
		/// </summary>
		public bool ShowZones {get{return bShowZones;} set{bShowZones = value;}}
		
		/// <summary>
		/// Mostrar as imagens dos players
		/// </summary>
		public bool ShowImages {get{return bShowImages;} set{bShowImages = value;}}
		
		/// <summary>
		/// Mostrar legendas do desenho.
		/// </summary>
		public bool ShowLabelItems {get{return bShowLabelItems;} set{bShowLabelItems = value;}}
		
		/// <summary>
		/// Mostrar linhas livres no quadro.
		/// </summary>
		public bool ShowFreeLines {get{return bShowFreeLines;} set{bShowFreeLines = value;}}
		
		/// <summary>
		/// Mostrar linhas na play.
		/// </summary>
		public bool ShowLinesPlay{ get {return bShowLinesPlay; } set { bShowLinesPlay = value; } }
		
		/// <summary>
		/// Mostrar zonas na play.
		/// </summary>
		public bool ShowZonesPlay{ get {return bShowZonesPlay; } set { bShowZonesPlay = value; } }
		
		/// <summary>
		/// Mostrar linhas livres na play.
		/// </summary>
		public bool ShowFreeLinesPlay{get{return bShowFreeLinesPlay;} set{bShowFreeLinesPlay = value;}}
		
		/// <summary>
		/// Mostrar as imagens dos players durante a play.
		/// </summary>
		public bool ShowImagesPlay {get{return bShowImagesPlay;} set{bShowImagesPlay = value;}}
		
		/// <summary>
		/// Mostrar legendas do desenho.
		/// </summary>
		public bool ShowLabelItemsPlay {get{return bShowLabelItemsPlay;} set{bShowLabelItemsPlay = value;}}
		#endregion
		
		#region CanShows
		/// <summary>
		/// The CanShow properties pick the play flag while IsPlaying is true and the edit flag
		/// otherwise. Drawing code should read these rather than the raw flags.
		/// </summary>
		public bool CanShowLabelPlayers
		{
			get
			{
				if(IsPlaying)
					return ShowLabelPlayersPlay;
				else
					return ShowLabelPlayers;
			}
		}
		
		public bool CanShowLabelBalls
		{
			get
			{
				if(IsPlaying)
					return ShowLabelBallsPlay;
				else
					return ShowLabelBalls;
			}
		}
		
		public bool CanShowLabelLines
		{
			get
			{
				if(IsPlaying)
					return ShowLabelLinesPlay;
				else
					return ShowLabelLines;
			}
		}
		
		public bool CanShowLabelMakers
		{
			get
			{
				if(IsPlaying)
					return ShowLabelMakersPlay;
				else
					return ShowLabelMakers;
			}
		}
		
		/// <summary>
		/// Mostrar linhas do desenho.
		/// </summary>
		public bool CanShowLines
		{
			get
			{
				if(IsPlaying)
					return ShowLinesPlay;
				else
					return ShowLines;
			}
		}
		
		/// <summary>
		/// Mostrar zonas do desenho.
		/// </summary>
		public bool CanShowZones
		{
			get
			{
				if(IsPlaying)
					return ShowZonesPlay;
				else
					return ShowZones;
			}
		}
		
		/// <summary>
		/// Mostrar as imagens dos players
		/// </summary>
		public bool CanShowImages
		{
			get
			{
				if(IsPlaying)
					return ShowImagesPlay;
				else
					return ShowImages;
			}
		}
		
		/// <summary>
		/// Mostrar legendas do desenho.
		/// </summary>
		public bool CanShowLabelItems
		{
			get
			{
				if(IsPlaying)
					return ShowLabelItemsPlay;
				else
					return ShowLabelItems;
			}
		}

		/// <summary>
		/// Mostrar linhas livres no quadro.
		/// </summary>
		public bool CanShowFreeLines
		{
			get
			{
				if(IsPlaying)
					return ShowFreeLinesPlay;
				else
					return ShowFreeLines;
			}
		}
		#endregion
		
		#region Control
		/// <summary>
		/// Fonte utilizada na representação de legendas
		/// </summary>
		public string FontFace {get{return sFontFace;} set{sFontFace = value;}}
		
		/// <summary>
		/// Tamanho da fonte.
		/// </summary>
		public float FontSize {get{return fFontSize;} set{fFontSize = value;}}
		
		/// <summary>
		/// Demontrar linhas em cores. ( demonstra as linhas do desenho na cor original).
		/// </summary>
		public bool ColouredLines {get{return bColouredLines;} set{bColouredLines = value;}}
		
		/// <summary>
		/// Grossura das linhas.
		/// </summary>
		public float LineWidth {get{return iLineWidth;} set{iLineWidth = value;}}
		
		/// <summary>
		/// Escala na renderização das imagens de players
		/// </summary>
		public float ImageScale {get{return fImageScale;} set{fImageScale = value;}}
		
		/// <summary>
		/// Cor das fontes.
		/// </summary>
		public int FontColour {get{return colourFont;} set{colourFont = value;}}
		
		/// <summary>
		/// Define se o modo de configuração é para impressão.
		/// </summary>
		public bool IsPrinting { get {return bIsPrinting; } set { bIsPrinting = value; } }
		
		/// <summary>
		/// Define se o modo de configuração é para animação.
		/// </summary>
		public bool IsPlaying { get {return bIsPlaying; } set { bIsPlaying = value; } }
		
		/// <summary>
		/// Mostrar nomes dos owners. 
		/// </summary>
		/// <remarks>Quando desligado, os drill nunca terão owners visíveis. </remarks>
		public bool ShowOwners { get {return bShowOwners; } set { bShowOwners = value; } }
		
		/// <summary>
		/// Mostrar as Tags dos objetos. 
		/// </summary>
		public bool ShowTags { get {return bShowTags; } set { bShowTags = value; } }
		
		/// <summary>
		/// Mostrar delays sobre as linhas. 
		/// </summary>
		public bool ShowDelay { get {return bShowDelay; } set { bShowDelay = value; } }
		
		/// <summary>
		/// Mostrar as tags. (quando ligado, depende de ShowLines estar ligado para funcionar)
		/// </summary>
		public bool CanShowTags { get { if (IsPlaying) return false; return ShowTags && ShowLines; } }
		
		/// <summary>
		/// Mostrar as delays. (quando ligado, depende de ShowLines estar ligado para funcionar)
		/// </summary>
		public bool CanShowDelay { get { if (IsPlaying) return false; return ShowDelay && ShowLines; } }
		
		/// <summary>
		/// Mostrar como uma introducao de jogada.
		/// </summary>
		/// <remarks>Mostra a representacao partir do quadro inicial da play, usando até como base, os proximos drills caso os objetos possuam himitação de edição parcial.</remarks>
		public bool ShowAsIntro { get {return bShowAsIntro; } set { bShowAsIntro = value; } }

		/// <summary>
		/// Transparência do objeto Drill.
		/// </summary>
		public int Alpha { get {return iAlpha; } set { iAlpha = value; } }
		
		/// <summary>
		/// Transparência de objetos freeline.
		/// </summary>
		public int FreelineAlpha { get {return iFreelineAlpha; } set { iFreelineAlpha = value; } }
		
		/// <summary>
		/// Transparência das legendas.
		/// </summary>
		public int AlphaLabels { get {return iAlphaLabels; } set { iAlphaLabels = value; } }
		
		/// <summary>
		/// Indica maneira de representar linhas na play.
		/// </summary>
		public enPlayLineMode PlayLineMode { get {return iPlayLineMode; } set { iPlayLineMode = value; } }
		
		/// <summary>
		/// Indica se pode desenhar uma linha sustentada para fim dos drills intermediários.
		/// </summary>
		public bool CanShowStick { get {return bCanShowStick; } set { bCanShowStick = value; } }
		
		/// <summary>
		/// Redesenha a play desde o primeiro drill, caso chegue ao drill final.
		/// </summary>
		public bool PlayLoop {get {return _playLoop; } set{ _playLoop = value; } }
		#endregion

		#region Construtor
		/// <summary>
		/// Construtor da classe.
		/// </summary>
		public DrillConfig()
		{
			// ShowLabelBalls, ShowImages, ShowLabelItems, ShowAsIntro, FontColour, BaseLineMode
			// and the play flags for lines, zones, free lines, images and label items are not set
			// here, so they start at false, 0 or the first enum value. Call FromSettings for the
			// stored defaults.
			ShowLines = true;
			
			ShowLabelPlayers = false;
			ShowLabelLines = false;
			ShowLabelMakers = false;
			ShowLabelPlayersPlay = false;
			ShowLabelBallsPlay = false;
			ShowLabelLinesPlay = false;
			ShowLabelMakersPlay = false;
			
			SelectColour = 0;
			FontFace = "Arial";
			FontSize = 8;
			ColouredLines = true;
			LineWidth = 1;
			ImageScale = 1;
			IsPrinting = false;
			IsPlaying = false;
			ShowOwners = true;
			ShowTags = true;
			ShowDelay = true;
			ShowZones = true;
			ShowFreeLines = true;
			// Alpha values use the 0–255 range, where 255 is opaque. Labels default to 100, so
			// they are partly transparent.
			Alpha = 255;
			FreelineAlpha = 255;
			AlphaLabels = 100;
			// PlayLineMode defaults to All here, while FromSettings falls back to the value 1 cast
			// to the enum.
			PlayLineMode = enPlayLineMode.All;
			CanShowStick = false;
			PlayLoop = false;
		}
		#endregion
		
		#region Duplicar Config
		/// <summary>
		/// Construtor da classe.
		/// </summary>
		public DrillConfig(DrillConfig oNewInfo)
		{
			// Every settable property is copied one by one. A new property must be added here too,
			// or Copy silently drops it.
			ShowLines = oNewInfo.ShowLines;
			
			ShowLabelPlayers = oNewInfo.ShowLabelPlayers;
			ShowLabelBalls = oNewInfo.ShowLabelBalls;
			ShowLabelLines = oNewInfo.ShowLabelLines;
			ShowLabelMakers = oNewInfo.ShowLabelMakers;
			ShowFreeLines = oNewInfo.ShowFreeLines;
			ShowImages = oNewInfo.ShowImages;
			ShowLabelItems = oNewInfo.ShowLabelItems;
			ShowAsIntro = oNewInfo.ShowAsIntro;
			
			SelectColour = oNewInfo.SelectColour;
			FontColour = oNewInfo.FontColour;
			FontFace = oNewInfo.FontFace;
			FontSize = oNewInfo.FontSize;
			ColouredLines = oNewInfo.ColouredLines;
			LineWidth = oNewInfo.LineWidth;
			ImageScale = oNewInfo.ImageScale;
			IsPrinting = oNewInfo.IsPrinting;
			// The playing and printing modes travel with the copy, so a copy taken during playback
			// answers the CanShow properties from the play flags.
			IsPlaying = oNewInfo.IsPlaying;
			ShowOwners = oNewInfo.ShowOwners;
			ShowTags = oNewInfo.ShowTags;
			ShowDelay = oNewInfo.ShowDelay;
			ShowZones = oNewInfo.ShowZones;
			Alpha = oNewInfo.Alpha;
			AlphaLabels = oNewInfo.AlphaLabels;
			FreelineAlpha = oNewInfo.FreelineAlpha;
			PlayLineMode = oNewInfo.PlayLineMode;
			BaseLineMode = oNewInfo.BaseLineMode;
			CanShowStick = oNewInfo.CanShowStick;
			PlayLoop = oNewInfo.PlayLoop;
			
			ShowLabelPlayersPlay = oNewInfo.ShowLabelPlayersPlay;
			ShowLabelBallsPlay = oNewInfo.ShowLabelBallsPlay;
			ShowLabelLinesPlay = oNewInfo.ShowLabelLinesPlay;
			ShowLabelMakersPlay = oNewInfo.ShowLabelMakersPlay;
			ShowFreeLinesPlay = oNewInfo.ShowFreeLinesPlay;
			ShowLabelItemsPlay = oNewInfo.ShowLabelItemsPlay;
			ShowImagesPlay = oNewInfo.ShowImagesPlay;
			ShowZonesPlay = oNewInfo.ShowZonesPlay;
			ShowLinesPlay = oNewInfo.ShowLinesPlay;
		}
		
		/// <summary>
		/// This is a shallow copy made through the copy constructor. All members are value types or
		/// strings, so nothing is shared in a way that matters.
		/// </summary>
		public DrillConfig Copy()
		{
			return new DrillConfig(this);
		}
		#endregion

		#region Carregamento de Settings
		/// <summary>
		/// Carrega Config da classe a partir das configurações armazenadas.
		/// </summary>
		public void FromSettings()
		{
			// SelectColour, ShowOwners, ShowTags, ShowDelay, ShowZones, the alpha values,
			// IsPlaying, IsPrinting and ShowAsIntro are not read here, so they keep their current
			// values.
			ShowLabelPlayers = ApplicationSettings.GetValue( "ShowLabelPlayers", false );
			ShowLabelBalls = ApplicationSettings.GetValue( "ShowLabelBalls", false );
			ShowLabelLines = ApplicationSettings.GetValue( "ShowLabelLines", false );
			ShowLabelMakers = ApplicationSettings.GetValue( "ShowLabelMakers", false );

			// Lines and free lines are forced on each time, whatever was stored. Only their play
			// counterparts come from settings.
			ShowLines = true;
			ShowFreeLines = true;
			ShowImages = ApplicationSettings.GetValue( "ShowImages", true );
			ShowLabelItems = ApplicationSettings.GetValue( "ShowLabelItems", true );
			
			// The default font colour is 16777215, which is 0xFFFFFF as an int.
			FontColour = ApplicationSettings.GetValue( "FontColour", 16777215 );
			FontFace = ApplicationSettings.GetValue( "FontFace", "Arial" );
			FontSize = ApplicationSettings.GetValue( "FontSize", 8f );
			LineWidth = ApplicationSettings.GetValue( "LineWidth", 1f );
			ImageScale = ApplicationSettings.GetValue( "ImageScale", (float)1.0 );
			
			// The stored int is cast straight to the enum with no range check, so an out-of-range
			// stored value yields an undefined enPlayLineMode.
			PlayLineMode = (enPlayLineMode)ApplicationSettings.GetValue( "PlayLineMode", 1 );
			CanShowStick = ApplicationSettings.GetValue( "CanShowStick", false );
			PlayLoop = ApplicationSettings.GetValue( "PlayLoop", false );
			
			ShowLabelPlayersPlay = ApplicationSettings.GetValue( "ShowLabelPlayersPlay", false );
			ShowLabelBallsPlay = ApplicationSettings.GetValue( "ShowLabelBallsPlay", false );
			ShowLabelLinesPlay = ApplicationSettings.GetValue( "ShowLabelLinesPlay", false );
			ShowLabelMakersPlay = ApplicationSettings.GetValue( "ShowLabelMakersPlay", false );
			ShowImagesPlay = ApplicationSettings.GetValue( "ShowImagesPlay", true );
			ShowLinesPlay = ApplicationSettings.GetValue( "ShowLinesPlay", true );
			ShowFreeLinesPlay = ApplicationSettings.GetValue( "ShowFreeLinesPlay", true );
			ShowLabelItemsPlay = ApplicationSettings.GetValue( "ShowLabelItemsPlay", true );
			ShowZonesPlay = ApplicationSettings.GetValue( "ShowZonesPlay", true );
			
			// The base line mode is read from the "SportProMode" key, not a key named after the
			// property. Renaming either side breaks stored preferences.
			BaseLineMode = (enBaseLineMode)ApplicationSettings.GetValue( "SportProMode", 1 );
		}
		#endregion
		
		#region Exportar

		/// <summary>
		/// Retorna a configuração da classe em XML.
		/// </summary>
		public string ToXML()
		{
			StringBuilder sb = new StringBuilder();
			StringWriter sw = new StringWriter( sb );
			
			// Every public read/write property is serialized, including the runtime flags
			// IsPlaying and IsPrinting. Get-only members such as the CanShow properties are left
			// out.
			XmlSerializer ser = new XmlSerializer( this.GetType() );
			
			// The writer is a StringWriter, so the XML declaration states utf-16.
			ser.Serialize( sw, this );
			
			// Closing only ends the writer. The text is already in sb and is read from there.
			sw.Close();
			
			return sb.ToString();
		}
		
		/// <summary>
		/// Retorna objeto DrillConfig a partir de XML.
		/// </summary>
		/// <remarks>DrillConfig armazenado em XML.</remarks>
		/// <param name="sXML">XML de origem dos valores.</param>
		public static DrillConfig FromXML(string sXML)
		{
			// A null or empty string yields a fresh default config rather than a serializer error.
			// Malformed XML still throws from Deserialize.
			if (string.IsNullOrEmpty(sXML))
				return new DrillConfig();
				
			StringReader sr = new StringReader( sXML );
			
			XmlSerializer ser = new XmlSerializer( typeof(DrillConfig) );
			
			// XmlSerializer builds the object with the parameterless constructor first, so
			// elements absent from the XML keep that constructor's defaults.
			DrillConfig oInfo = (DrillConfig)ser.Deserialize( sr );
			
			sr.Close();
			
			return oInfo;
		}
		#endregion
		
		#region controle por Reflection
		/// <summary>
		/// Flips a bool property by name. This is used for toggling options without one handler per
		/// option.
		/// </summary>
		public void SwitchValue(string field)
		{
			System.Type type = this.GetType();
			
			// The name is the public property name, not the backing field. An unknown name returns
			// null and the toggle is skipped, and a non-bool property throws at the cast.
			var prop = type.GetProperty(field);
			
			if(prop!=null)
				prop.SetValue(this, !(bool)prop.GetValue(this,null), null);
		}
		
		public void SetValue(string field, bool flag)
		{
			// Properties are resolved by public name and case-sensitively, so the name must match
			// exactly. An unknown name leaves the object unchanged, and a property of another type
			// throws InvalidCastException when the bool is assigned.
			System.Type type = this.GetType();
			
			var prop = type.GetProperty(field);
			
			if(prop!=null)
				prop.SetValue(this, flag, null);
		}
		
		/// <summary>
		/// Reads a bool property by name.
		/// </summary>
		public bool GetValue(string field)
		{
			System.Type type = this.GetType();
			
			var prop = type.GetProperty(field);
			
			// An unknown property name reads as true, so a caller cannot tell "missing" from "on".
			// A non-bool property throws at the cast below.
			if(prop== null)
				return true;
			
			return (bool)prop.GetValue(this,null);
		}
		#endregion
	}
}
