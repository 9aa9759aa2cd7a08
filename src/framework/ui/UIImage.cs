// UIImage is the name QuickResultMediator gives the sprite that ValdarenView.AddImage returns:
// NGUI's UISprite under another name.
global using UIImage = UISprite;
