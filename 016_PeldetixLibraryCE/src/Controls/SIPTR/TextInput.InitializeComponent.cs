/*
 * Sets up the text-entry popup: a text box and a custom keyboard built from many key descriptors.
 */
using System.Windows.Forms;
using System.Drawing;
using Peldetix.Library.CE.Forms;
using Peldetix.Library.CE.Controls.SIPTR;

using System.Resources;


namespace Peldetix.Library.CE.Controls.SIPTR
{
    public partial class TextInput : PopUpForm
    {
		#region basic form stuff
		/// <summary>
		/// Creates every key first, then places QWERTY letter rows at y 0, 40 and 80 before calling
		/// parts 2 to 8 in order.
		/// </summary>
		private void InitializeComponent()
		{
			this.keyDescriptor338 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor339 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor340 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor341 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor342 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor343 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor344 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor345 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor346 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor347 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor348 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor349 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor350 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor351 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor352 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor353 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor354 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor355 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor356 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor357 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor358 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor359 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor360 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor361 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor362 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor363 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor364 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor365 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor366 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor367 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor368 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor369 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor370 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor371 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor372 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor373 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor374 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor375 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor376 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor377 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor378 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor379 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor380 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor381 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor382 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor383 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor384 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor385 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor386 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor387 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor388 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor389 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor390 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor391 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor392 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor393 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor394 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor395 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor396 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor397 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor398 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor399 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.c0 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor400 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor401 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor402 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.c4 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.c5 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor403 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor404 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor405 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor406 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.cAtt = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor407 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.cDollar = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor408 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.CAnd = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor409 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor410 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.cBSlash = new Resco.Controls.Keyboard.KeyDescriptor();
			this.cKlammer1 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor411 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor412 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor413 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor414 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor415 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor416 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor417 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor418 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor419 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.cHigher = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor253 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor254 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor255 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor256 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor257 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor258 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor259 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor260 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor261 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor262 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor263 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor264 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor265 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor266 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor267 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor268 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor269 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor270 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor271 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor272 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor273 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor274 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor275 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor276 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor277 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor278 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor279 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor280 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor281 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor282 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor283 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor284 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor285 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor286 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor287 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor288 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor289 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor290 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor291 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor292 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor293 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor294 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor295 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor296 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor297 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor298 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor299 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor300 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor301 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor302 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor303 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor304 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor305 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor306 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor307 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor308 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor309 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor310 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.ABC = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor311 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor312 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor313 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor314 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor315 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor316 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor317 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor318 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor319 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor320 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor321 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor322 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor323 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor324 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor325 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor326 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor327 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor328 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor329 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor330 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor331 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor332 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor333 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor334 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor335 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor336 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor337 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor129 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor130 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor131 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor132 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor133 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor134 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor135 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor136 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor137 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor138 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor139 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor140 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor141 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor142 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor143 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor144 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor145 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor146 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor147 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor148 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor149 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor150 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor151 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor152 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor153 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor154 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor155 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor156 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor157 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor158 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor159 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor160 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor161 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor162 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor163 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor164 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor165 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor166 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor167 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor168 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor169 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor170 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor171 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor172 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor173 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor174 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor175 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor176 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor177 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor178 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor179 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor180 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor181 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor182 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor183 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor184 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor185 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor186 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor187 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor188 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor189 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor190 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor69 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor70 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor71 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor72 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor73 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor74 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor75 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor76 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor77 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor78 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor79 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor80 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor81 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor82 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor83 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor84 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor85 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor86 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor87 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor88 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor89 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor90 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor91 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor92 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor93 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor94 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor95 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor96 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor97 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor98 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor99 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor100 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor101 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor102 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor103 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor104 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor105 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor106 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor107 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor108 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor109 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor110 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor111 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor112 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor113 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor114 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor115 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor116 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor117 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor118 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor119 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor120 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor121 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor122 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor123 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor124 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor125 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor126 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor127 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor128 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.SChar = new Resco.Controls.Keyboard.KeyDescriptor();
			this.KDq = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor46 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor47 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.KDr = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor48 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor49 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.KDu = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor50 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor51 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor52 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor53 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor54 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor55 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.KDf = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor56 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor57 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.Kdj = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor58 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor59 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor60 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor61 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor62 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.KDv = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor63 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor64 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.KDm = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor65 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor66 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor67 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor68 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor33 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor34 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor35 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor36 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor37 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor38 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor39 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor40 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor41 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor42 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor43 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor44 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor45 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor1 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor2 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.KD9 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.KDC = new Resco.Controls.Keyboard.KeyDescriptor();
			this.KD4 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor3 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor4 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor5 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.KD2 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.KD3 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.KDDot = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor6 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.KDEnter = new Resco.Controls.Keyboard.KeyDescriptor();
			this.customKeyboard1 = new Resco.Controls.Keyboard.CustomKeyboard();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.keyDescriptor7 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor8 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor9 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor10 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor11 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor12 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor13 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor14 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor15 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor16 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor17 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor18 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor19 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor20 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor21 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor22 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor23 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor24 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor25 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor26 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor27 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor28 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor29 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor30 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor31 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor32 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor191 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor192 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor193 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor194 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor195 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor196 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor197 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor198 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor199 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor200 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor201 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor202 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor203 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor204 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor205 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor206 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor207 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor208 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor209 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor210 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor211 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor212 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor213 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor214 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor215 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor216 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor217 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor218 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor219 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor220 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor221 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor222 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor223 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor224 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor225 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor226 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor227 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor228 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor229 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor230 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor231 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor232 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor233 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor234 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor235 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor236 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor237 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor238 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor239 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor240 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor241 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor242 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor243 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor244 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor245 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor246 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor247 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor248 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor249 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor250 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor251 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor252 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor420 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor421 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor422 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor423 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor424 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor425 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor426 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor427 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor428 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor429 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor430 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor431 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor432 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor433 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor434 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor435 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor436 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor437 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor438 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor439 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor440 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor441 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor442 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor443 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor444 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor445 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor446 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor447 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor448 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor449 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor450 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor451 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor452 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor453 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor454 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor455 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor456 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor457 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor458 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor459 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor460 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor461 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor462 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor463 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor464 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor465 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor466 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor467 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor468 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor469 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor470 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor471 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor472 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor473 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor474 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor475 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor476 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor477 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor478 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor479 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor480 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor481 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor482 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor483 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor484 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor485 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor486 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor487 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor488 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor489 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor490 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor491 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor492 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor493 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor494 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor495 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor496 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor497 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor498 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor499 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor500 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor501 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor502 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor503 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor504 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor505 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor506 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor507 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor508 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor509 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor510 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor511 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor512 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.keyDescriptor513 = new Resco.Controls.Keyboard.KeyDescriptor();
			this.SuspendLayout();
			// 
			// keyDescriptor338
			// 
			this.keyDescriptor338.BorderColor = System.Drawing.Color.Red;
			this.keyDescriptor338.Bounds = new System.Drawing.Rectangle(0, 0, 22, 40);
			this.keyDescriptor338.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
			this.keyDescriptor338.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.VerticalToTop);
			this.keyDescriptor338.KeyText = "Q";
			this.keyDescriptor338.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.IsText;
			this.keyDescriptor338.Text = "Q";
			this.keyDescriptor338.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
			// 
			// keyDescriptor339
			// 
			this.keyDescriptor339.BorderColor = System.Drawing.Color.Blue;
			this.keyDescriptor339.Bounds = new System.Drawing.Rectangle(22, 0, 24, 40);
			this.keyDescriptor339.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
			this.keyDescriptor339.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.VerticalToTop);
			this.keyDescriptor339.KeyText = "W";
			this.keyDescriptor339.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.IsText;
			this.keyDescriptor339.Text = "W";
			this.keyDescriptor339.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
			// 
			// keyDescriptor340
			// 
			this.keyDescriptor340.BorderColor = System.Drawing.Color.Red;
			this.keyDescriptor340.Bounds = new System.Drawing.Rectangle(46, 0, 24, 40);
			this.keyDescriptor340.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
			this.keyDescriptor340.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.VerticalToTop);
			this.keyDescriptor340.KeyText = "E";
			this.keyDescriptor340.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.IsText;
			this.keyDescriptor340.Text = "E";
			this.keyDescriptor340.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
			// 
			// keyDescriptor341
			// 
			this.keyDescriptor341.BorderColor = System.Drawing.Color.Blue;
			this.keyDescriptor341.Bounds = new System.Drawing.Rectangle(70, 0, 24, 40);
			this.keyDescriptor341.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
			this.keyDescriptor341.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.VerticalToTop);
			this.keyDescriptor341.KeyText = "R";
			this.keyDescriptor341.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.IsText;
			this.keyDescriptor341.Text = "R";
			this.keyDescriptor341.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
			// 
			// keyDescriptor342
			// 
			this.keyDescriptor342.BorderColor = System.Drawing.Color.Red;
			this.keyDescriptor342.Bounds = new System.Drawing.Rectangle(94, 0, 25, 40);
			this.keyDescriptor342.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
			this.keyDescriptor342.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.VerticalToTop);
			this.keyDescriptor342.KeyText = "T";
			this.keyDescriptor342.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.IsText;
			this.keyDescriptor342.Text = "T";
			this.keyDescriptor342.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
			// 
			// keyDescriptor343
			// 
			this.keyDescriptor343.BorderColor = System.Drawing.Color.Blue;
			this.keyDescriptor343.Bounds = new System.Drawing.Rectangle(119, 0, 24, 40);
			this.keyDescriptor343.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
			this.keyDescriptor343.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.VerticalToTop);
			this.keyDescriptor343.KeyText = "Y";
			this.keyDescriptor343.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.IsText;
			this.keyDescriptor343.Text = "Y";
			this.keyDescriptor343.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
			// 
			// keyDescriptor344
			// 
			this.keyDescriptor344.BorderColor = System.Drawing.Color.Red;
			this.keyDescriptor344.Bounds = new System.Drawing.Rectangle(143, 0, 24, 40);
			this.keyDescriptor344.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
			this.keyDescriptor344.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.VerticalToTop);
			this.keyDescriptor344.KeyText = "U";
			this.keyDescriptor344.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.IsText;
			this.keyDescriptor344.Text = "U";
			this.keyDescriptor344.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
			// 
			// keyDescriptor345
			// 
			this.keyDescriptor345.BorderColor = System.Drawing.Color.Blue;
			this.keyDescriptor345.Bounds = new System.Drawing.Rectangle(167, 0, 24, 40);
			this.keyDescriptor345.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
			this.keyDescriptor345.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.VerticalToTop);
			this.keyDescriptor345.KeyText = "I";
			this.keyDescriptor345.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.IsText;
			this.keyDescriptor345.Text = "I";
			this.keyDescriptor345.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
			// 
			// keyDescriptor346
			// 
			this.keyDescriptor346.BorderColor = System.Drawing.Color.Red;
			this.keyDescriptor346.Bounds = new System.Drawing.Rectangle(191, 0, 24, 40);
			this.keyDescriptor346.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
			this.keyDescriptor346.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.VerticalToTop);
			this.keyDescriptor346.KeyText = "O";
			this.keyDescriptor346.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.IsText;
			this.keyDescriptor346.Text = "O";
			this.keyDescriptor346.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
			// 
			// keyDescriptor347
			// 
			this.keyDescriptor347.BorderColor = System.Drawing.Color.Blue;
			this.keyDescriptor347.Bounds = new System.Drawing.Rectangle(216, 0, 24, 40);
			this.keyDescriptor347.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
			this.keyDescriptor347.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.VerticalToTop);
			this.keyDescriptor347.KeyText = "P";
			this.keyDescriptor347.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.IsText;
			this.keyDescriptor347.Text = "P";
			this.keyDescriptor347.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
			// 
			// keyDescriptor348
			// 
			this.keyDescriptor348.BorderColor = System.Drawing.Color.Blue;
			this.keyDescriptor348.Bounds = new System.Drawing.Rectangle(0, 40, 22, 40);
			this.keyDescriptor348.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
			this.keyDescriptor348.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.VerticalToTop);
			this.keyDescriptor348.KeyText = "A";
			this.keyDescriptor348.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.IsText;
			this.keyDescriptor348.Text = "A";
			this.keyDescriptor348.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
			// 
			// keyDescriptor349
			// 
			this.keyDescriptor349.BorderColor = System.Drawing.Color.Red;
			this.keyDescriptor349.Bounds = new System.Drawing.Rectangle(22, 40, 24, 40);
			this.keyDescriptor349.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
			this.keyDescriptor349.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.VerticalToTop);
			this.keyDescriptor349.KeyText = "S";
			this.keyDescriptor349.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.IsText;
			this.keyDescriptor349.Text = "S";
			this.keyDescriptor349.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
			// 
			// keyDescriptor350
			// 
			this.keyDescriptor350.BorderColor = System.Drawing.Color.Blue;
			this.keyDescriptor350.Bounds = new System.Drawing.Rectangle(46, 40, 24, 40);
			this.keyDescriptor350.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
			this.keyDescriptor350.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.VerticalToTop);
			this.keyDescriptor350.KeyText = "D";
			this.keyDescriptor350.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.IsText;
			this.keyDescriptor350.Text = "D";
			this.keyDescriptor350.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
			// 
			// keyDescriptor351
			// 
			this.keyDescriptor351.BorderColor = System.Drawing.Color.Red;
			this.keyDescriptor351.Bounds = new System.Drawing.Rectangle(70, 40, 24, 40);
			this.keyDescriptor351.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
			this.keyDescriptor351.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.VerticalToTop);
			this.keyDescriptor351.KeyText = "F";
			this.keyDescriptor351.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.IsText;
			this.keyDescriptor351.Text = "F";
			this.keyDescriptor351.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
			// 
			// keyDescriptor352
			// 
			this.keyDescriptor352.BorderColor = System.Drawing.Color.Blue;
			this.keyDescriptor352.Bounds = new System.Drawing.Rectangle(94, 40, 25, 40);
			this.keyDescriptor352.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
			this.keyDescriptor352.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.VerticalToTop);
			this.keyDescriptor352.KeyText = "G";
			this.keyDescriptor352.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.IsText;
			this.keyDescriptor352.Text = "G";
			this.keyDescriptor352.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
			// 
			// keyDescriptor353
			// 
			this.keyDescriptor353.BorderColor = System.Drawing.Color.Red;
			this.keyDescriptor353.Bounds = new System.Drawing.Rectangle(119, 40, 24, 40);
			this.keyDescriptor353.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
			this.keyDescriptor353.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.VerticalToTop);
			this.keyDescriptor353.KeyText = "H";
			this.keyDescriptor353.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.IsText;
			this.keyDescriptor353.Text = "H";
			this.keyDescriptor353.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
			// 
			// keyDescriptor354
			// 
			this.keyDescriptor354.BorderColor = System.Drawing.Color.Blue;
			this.keyDescriptor354.Bounds = new System.Drawing.Rectangle(143, 40, 24, 40);
			this.keyDescriptor354.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
			this.keyDescriptor354.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.VerticalToTop);
			this.keyDescriptor354.KeyText = "J";
			this.keyDescriptor354.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.IsText;
			this.keyDescriptor354.Text = "J";
			this.keyDescriptor354.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
			// 
			// keyDescriptor355
			// 
			this.keyDescriptor355.BorderColor = System.Drawing.Color.Red;
			this.keyDescriptor355.Bounds = new System.Drawing.Rectangle(167, 40, 24, 40);
			this.keyDescriptor355.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
			this.keyDescriptor355.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.VerticalToTop);
			this.keyDescriptor355.KeyText = "K";
			this.keyDescriptor355.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.IsText;
			this.keyDescriptor355.Text = "K";
			this.keyDescriptor355.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
			// 
			// keyDescriptor356
			// 
			this.keyDescriptor356.BorderColor = System.Drawing.Color.Blue;
			this.keyDescriptor356.Bounds = new System.Drawing.Rectangle(191, 40, 24, 40);
			this.keyDescriptor356.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
			this.keyDescriptor356.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.VerticalToTop);
			this.keyDescriptor356.KeyText = "L";
			this.keyDescriptor356.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.IsText;
			this.keyDescriptor356.Text = "L";
			this.keyDescriptor356.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
			// 
			// keyDescriptor357
			// 
			this.keyDescriptor357.BorderColor = System.Drawing.Color.Blue;
			this.keyDescriptor357.Bounds = new System.Drawing.Rectangle(22, 80, 24, 40);
			this.keyDescriptor357.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
			this.keyDescriptor357.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.VerticalToTop);
			this.keyDescriptor357.KeyText = "Z";
			this.keyDescriptor357.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.IsText;
			this.keyDescriptor357.Text = "Z";
			this.keyDescriptor357.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
			// 
			// keyDescriptor358
			// 
			this.keyDescriptor358.BorderColor = System.Drawing.Color.Red;
			this.keyDescriptor358.Bounds = new System.Drawing.Rectangle(46, 80, 24, 40);
			this.keyDescriptor358.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
			this.keyDescriptor358.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.VerticalToTop);
			this.keyDescriptor358.KeyText = "X";
			this.keyDescriptor358.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.IsText;
			this.keyDescriptor358.Text = "X";
			this.keyDescriptor358.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
			// 
			// keyDescriptor359
			// 
			this.keyDescriptor359.BorderColor = System.Drawing.Color.Blue;
			this.keyDescriptor359.Bounds = new System.Drawing.Rectangle(70, 80, 24, 40);
			this.keyDescriptor359.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
			this.keyDescriptor359.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.VerticalToTop);
			this.keyDescriptor359.KeyText = "C";
			this.keyDescriptor359.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.IsText;
			this.keyDescriptor359.Text = "C";
			this.keyDescriptor359.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
			// 
			// keyDescriptor360
			// 
			this.keyDescriptor360.BorderColor = System.Drawing.Color.Red;
			this.keyDescriptor360.Bounds = new System.Drawing.Rectangle(94, 80, 25, 40);
			this.keyDescriptor360.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
			this.keyDescriptor360.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.VerticalToTop);
			this.keyDescriptor360.KeyText = "V";
			this.keyDescriptor360.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.IsText;
			this.keyDescriptor360.Text = "V";
			this.keyDescriptor360.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
			// 
			// keyDescriptor361
			// 
			this.keyDescriptor361.BorderColor = System.Drawing.Color.Blue;
			this.keyDescriptor361.Bounds = new System.Drawing.Rectangle(119, 80, 24, 40);
			this.keyDescriptor361.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
			this.keyDescriptor361.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.VerticalToTop);
			this.keyDescriptor361.KeyText = "B";
			this.keyDescriptor361.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.IsText;
			this.keyDescriptor361.Text = "B";
			this.keyDescriptor361.TextAlignment = Resco.Controls.Keyboard.Alignment.MiddleCenter;
			// 
			// keyDescriptor362
			// 
			this.keyDescriptor362.BorderColor = System.Drawing.Color.Red;
			this.keyDescriptor362.Bounds = new System.Drawing.Rectangle(143, 80, 24, 40);
			this.keyDescriptor362.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold);
			this.keyDescriptor362.GradientBackColor = new Resco.Controls.Keyboard.GradientColor(System.Drawing.Color.LightGray, System.Drawing.Color.DarkGray, Resco.Controls.Keyboard.FillDirection.VerticalToTop);
			this.keyDescriptor362.KeyText = "N";
			this.keyDescriptor362.KeyValueSource = Resco.Controls.Keyboard.KeyDescriptor.KeyDataSource.IsText;
			this.InitializeComponentPart2();
			this.InitializeComponentPart3();
			this.InitializeComponentPart4();
			this.InitializeComponentPart5();
			this.InitializeComponentPart6();
			this.InitializeComponentPart7();
			this.InitializeComponentPart8();
		}
		#endregion
	}
}
