// Stand-in for the game's server (not the real one, which is not rebuilt): it keeps everything in
// memory, uses plain rules, and answers the HTTP calls and Socket.IO events of APIManager so that
// every job of the game can run on this machine.
//
// Settings from the environment:
//   CASH_PLAYERS  comma-separated usernames that are cash players
//   MIN_VERSION   the oldest app version accepted by the pre-check (e.g. 1.0)
//   BLOCKED_IPS   comma-separated IP addresses the pre-check blocks
//   IP_LOOKUP_FAIL  when set, the IP lookup answers with a fail status
const http = require('http');
const { Server } = require('socket.io');

const PORT = 3700; // the port of Constants.ServerDetail.BaseURL
const list = (name) => (process.env[name] || '').split(',').map((s) => s.trim()).filter(Boolean);
const CASH_PLAYERS = list('CASH_PLAYERS');
const BLOCKED_IPS = list('BLOCKED_IPS');
const MIN_VERSION = process.env.MIN_VERSION || '0';
const IP_LOOKUP_FAIL = Boolean(process.env.IP_LOOKUP_FAIL);
const START_CHIPS = 10000, START_CASH = 1000, SEATS = 5, START_WAIT = 3, RESET_WAIT = 3, TURN_TIME = 30;
const RANKS = '23456789TJQKA';

const players = new Map(); // id -> player
const cashRequests = []; // { playerId, cash, type, time }
const finishedRounds = []; // { roomId, playerIds, winner, pot, time }
let nextId = 1;

const rooms = new Map();
function makeRoom(id, name, bootAmount, isCash) {
  rooms.set(id, { id, name, bootAmount, isCash, chaalLimit: bootAmount * 16, potLimit: bootAmount * 32, maxBlind: 4, dealerPic: 0, seats: new Array(SEATS).fill(null), round: null, waitTimer: null });
}
makeRoom('chips', 'Chips table', 100, false);
makeRoom('cash-10', 'Cash table 10', 10, true);
makeRoom('cash-50', 'Cash table 50', 50, true);

const ok = (result, message) => ({ status: 'success', message: message || '', result: result === undefined ? '' : result });
const fail = (message) => ({ status: 'fail', message, result: '' });
const escapeHtml = (s) => String(s).replace(/[&<>"]/g, (c) => ({ '&': '&amp;', '<': '&lt;', '>': '&gt;', '"': '&quot;' })[c]);
const page = (title, items) => `<html><head><title>${escapeHtml(title)}</title></head><body><h1>${escapeHtml(title)}</h1><ul>${items.map((i) => `<li>${escapeHtml(i)}</li>`).join('') || '<li>Nothing yet</li>'}</ul></body></html>`;

function olderVersion(version, min) {
  const a = String(version).split('.').map(Number), b = String(min).split('.').map(Number);
  for (let i = 0; i < Math.max(a.length, b.length); i++) {
    if ((a[i] || 0) !== (b[i] || 0)) return (a[i] || 0) < (b[i] || 0);
  }
  return false;
}

// ---------------------------------------------------------------- HTTP
const httpServer = http.createServer((req, res) => {
  const url = new URL(req.url, 'http://localhost');
  const send = (type, body) => { res.writeHead(200, { 'Content-Type': type }); res.end(body); };
  const history = url.pathname.match(/^\/game\/(cashHistory|gameHistory)\/(.*)$/);
  if (req.method === 'GET' && url.pathname === '/json') {
    send('application/json', JSON.stringify(IP_LOOKUP_FAIL ? { status: 'fail', message: 'lookup failed' } : { status: 'success', query: req.socket.remoteAddress.replace(/^::ffff:/, ''), lat: 0, lon: 0 }));
  } else if (req.method === 'POST' && url.pathname === '/api/preCheck') {
    let body = '';
    req.on('data', (d) => { body += d; });
    req.on('end', () => {
      const form = new URLSearchParams(body);
      let answer = { status: 'success', message: '' };
      if (BLOCKED_IPS.includes(form.get('ip'))) {
        answer = { status: 'fail', message: 'This device is blocked.', result: { type: 'blocked' } };
      } else if (olderVersion(form.get('version'), MIN_VERSION)) {
        answer = { status: 'fail', message: 'A new version is available. Please update.', result: { type: 'update', android: 'https://play.google.com/store', ios: 'https://apps.apple.com' } };
      }
      send('application/json', JSON.stringify(answer));
    });
  } else if (req.method === 'GET' && history) {
    const id = decodeURIComponent(history[2]);
    if (history[1] === 'cashHistory') {
      send('text/html', page('Cash history', cashRequests.filter((r) => r.playerId === id).map((r) => `${r.time} ${r.type} ${r.cash}`)));
    } else {
      send('text/html', page('Game history', finishedRounds.filter((r) => r.playerIds.includes(id)).map((r) => `${r.time} ${r.roomName}: pot ${r.pot}, won by ${r.winner}`)));
    }
  } else if (req.method === 'GET' && url.pathname === '/web-view/login') {
    send('text/html', '<html><head><title>Admin login</title></head><body><h1>Admin login</h1><form method="post"><input name="username" placeholder="Username"><input name="password" type="password" placeholder="Password"><button>Log in</button></form></body></html>');
  } else {
    res.writeHead(404);
    res.end('Not found');
  }
});

const io = new Server(httpServer);
const farm = io.of('/farm');

// ---------------------------------------------------------------- accounts ("/")
function loginResult(p) {
  return { playerId: p.id, username: p.username, name: p.name, chips: p.chips, cash: p.cash, isCashPlayer: p.isCashPlayer, profilePic: p.profilePic };
}

function newPlayer(fields) {
  const p = Object.assign({ id: 'p' + nextId++, chips: START_CHIPS, cash: 0, profilePic: 0, isCashPlayer: false, socketId: null }, fields);
  p.isCashPlayer = CASH_PLAYERS.includes(p.username);
  if (p.isCashPlayer) p.cash = START_CASH;
  players.set(p.id, p);
  return p;
}

function logIn(socket, p) {
  const older = p.socketId && p.socketId !== socket.id ? io.of('/').sockets.get(p.socketId) : null;
  if (older) older.emit('OnNewLogin', { playerId: p.id });
  p.socketId = socket.id;
  return ok(loginResult(p), 'Logged in');
}

io.on('connection', (socket) => {
  const on = (name, handler) => socket.on(name, (data, ack) => { if (typeof ack === 'function') ack(handler(data || {})); });

  on('RegisterPlayer', (d) => {
    if (!d.username) return fail('Username is required.');
    if ([...players.values()].some((p) => p.username === d.username)) return fail('This username is already taken.');
    const p = newPlayer({ username: d.username, name: d.username, emailMobile: d.emailMobile, password: d.password });
    return ok({ playerId: p.id, username: p.username, chips: p.chips, cash: p.cash }, 'Registered successfully. You can log in now.');
  });

  on('LoginPlayer', (d) => {
    if (d.isFbLogin) {
      const p = [...players.values()].find((x) => x.appId && x.appId === d.appId) || newPlayer({ appId: d.appId, username: 'fb' + d.appId, name: d.name });
      return logIn(socket, p);
    }
    const p = [...players.values()].find((x) => x.username === d.username && x.password === d.password && !x.appId && !x.deviceId);
    return p ? logIn(socket, p) : fail('Invalid username or password.');
  });

  on('LoginGuest', (d) => {
    let p = [...players.values()].find((x) => x.deviceId && x.deviceId === d.deviceId);
    if (!d.name) return p ? logIn(socket, p) : fail('No guest account on this device.');
    if (!p) p = newPlayer({ deviceId: d.deviceId, username: d.name });
    p.username = p.name = d.name;
    p.profilePic = d.profilePic || 0;
    return logIn(socket, p);
  });

  on('LogOut', (d) => {
    const p = players.get(d.playerId);
    if (!p) return fail('Unknown player.');
    p.socketId = null;
    return ok('', 'Logged out');
  });

  on('UpdateProfile', (d) => {
    const p = players.get(d.playerId);
    if (!p) return fail('Unknown player.');
    p.profilePic = d.profilePic;
    return ok('', 'Profile updated');
  });

  on('CashRequest', (d) => {
    const p = players.get(d.playerId);
    if (!p) return fail('Unknown player.');
    cashRequests.push({ playerId: p.id, cash: d.cash, type: d.type, time: new Date().toISOString() });
    return ok('', `Your ${d.type} request of ${d.cash} has been sent.`);
  });

  on('PlayerProfile', (d) => {
    const p = players.get(d.playerId);
    return p ? ok({ chips: p.chips, cash: p.cash, username: p.username }) : fail('Unknown player.');
  });

  on('InAppPurchase', () => fail('No store is available here: the purchase was not paid.'));

  on('GetTableList', () => ok({ tables: [...rooms.values()].filter((r) => r.isCash).map((r) => ({ id: r.id, name: r.name, bootAmount: r.bootAmount, maxBet: r.chaalLimit, maxPot: r.potLimit, minPlayers: 2, maxPlayers: SEATS })) }));
});

// ---------------------------------------------------------------- tables ("/farm")
const balance = (room, p) => (room.isCash ? p.cash : p.chips);
function pay(room, p, amount) { if (room.isCash) p.cash -= amount; else p.chips -= amount; }
function receive(room, p, amount) { if (room.isCash) p.cash += amount; else p.chips += amount; }
const seated = (room) => room.seats.filter(Boolean);
const inRound = (room, id) => room.round && room.round.players.find((x) => x.id === id);
const active = (round) => round.players.filter((x) => !x.packed);

function playerInfoList(room) {
  return {
    result: room.seats.map((id, seatIndex) => {
      if (!id) return null;
      const p = players.get(id), r = inRound(room, id);
      return { id, status: r && !room.round.finished ? 'playing' : 'waiting', playerName: p.name || p.username, chips: balance(room, p), blind: r ? !r.seen : true, packed: r ? r.packed : false, seatIndex, profilePic: p.profilePic };
    }).filter(Boolean),
  };
}

function maybeStartWait(room) {
  if (room.round || room.waitTimer || seated(room).length < 2) return;
  let timer = START_WAIT;
  const tick = () => {
    if (seated(room).length < 2) { room.waitTimer = null; return; }
    if (timer === 0) { room.waitTimer = null; startRound(room); return; }
    farm.to(room.id).emit('OnGameStartWait', { roomId: room.id, timer, maxTimer: START_WAIT });
    timer--;
    room.waitTimer = setTimeout(tick, 1000);
  };
  tick();
}

function shuffledDeck() {
  const deck = [];
  for (const r of RANKS) for (const s of 'SDHC') deck.push(r + s);
  for (let i = deck.length - 1; i > 0; i--) {
    const j = Math.floor(Math.random() * (i + 1));
    [deck[i], deck[j]] = [deck[j], deck[i]];
  }
  return deck;
}

function startRound(room) {
  const ids = seated(room).filter((id) => balance(room, players.get(id)) >= room.bootAmount);
  if (ids.length < 2) return;
  const deck = shuffledDeck();
  room.dealer = ((room.dealer === undefined ? -1 : room.dealer) + 1) % ids.length;
  const order = ids.slice(room.dealer + 1).concat(ids.slice(0, room.dealer + 1)); // the player after the dealer starts
  room.round = { players: order.map((id) => ({ id, cards: deck.splice(0, 3), seen: false, packed: false })), stake: room.bootAmount, pot: 0, turn: 0, finished: false, sideShow: null };
  farm.to(room.id).emit('OnGameStarted', { roomId: room.id });
  const playerChip = room.round.players.map((r) => {
    const p = players.get(r.id);
    pay(room, p, room.bootAmount);
    room.round.pot += room.bootAmount;
    return { id: r.id, chips: balance(room, p), boot: room.bootAmount };
  });
  farm.to(room.id).emit('OnBootAmountCollect', { playerChip, pot: room.round.pot });
  farm.to(room.id).emit('OnPlayerDeck', { playerCards: room.round.players.map((r) => ({ playerId: r.id })), dealerId: ids[room.dealer] });
  sendTurn(room);
}

function previousActive(round, index) {
  for (let i = 1; i < round.players.length; i++) {
    const r = round.players[(index - i + round.players.length) % round.players.length];
    if (!r.packed) return r;
  }
  return null;
}

function sendTurn(room) {
  const round = room.round, r = round.players[round.turn], before = previousActive(round, round.turn);
  const remaining = active(round).length;
  farm.to(room.id).emit('OnTurnPlayer', {
    playerId: r.id,
    minChaal: r.seen ? round.stake * 2 : round.stake,
    maxChaal: r.seen ? round.stake * 4 : round.stake * 2,
    enableSideShowButton: remaining > 2 && r.seen && !!before && before.seen,
    enableShowButton: remaining === 2,
    enableBlindButton: !r.seen,
    timer: TURN_TIME,
    maxTimer: TURN_TIME,
  });
}

function nextTurn(room) {
  const round = room.round;
  if (active(round).length < 2) return finishRound(room, active(round), 'pack');
  do { round.turn = (round.turn + 1) % round.players.length; } while (round.players[round.turn].packed);
  sendTurn(room);
}

function handValue(cards) {
  return cards.map((c) => RANKS.indexOf(c[0])).sort((a, b) => b - a);
}

function best(hands) {
  return hands.reduce((win, h) => {
    const a = handValue(h.cards), b = handValue(win.cards);
    for (let i = 0; i < 3; i++) if (a[i] !== b[i]) return a[i] > b[i] ? h : win;
    return win;
  });
}

function showdown(room, hands, type) {
  farm.to(room.id).emit('OnOpenOpponentCards', { playersCards: hands.map((h) => ({ playerId: h.id, cards: h.cards })) });
  finishRound(room, [best(hands)], type);
}

function finishRound(room, winners, type) {
  const round = room.round;
  round.finished = true;
  const w = winners[0], p = players.get(w.id);
  receive(room, p, round.pot);
  farm.to(room.id).emit('OnGameFinished', { winners: [{ playerId: p.id, playerName: p.name || p.username, playerChips: balance(room, p), winingChips: round.pot, winingType: type, cards: w.cards }] });
  finishedRounds.push({ roomName: room.name, playerIds: round.players.map((x) => x.id), winner: p.name || p.username, pot: round.pot, time: new Date().toISOString() });
  scheduleReset(room);
}

function scheduleReset(room) {
  setTimeout(() => {
    room.round = null;
    farm.to(room.id).emit('OnGameReset', { roomId: room.id });
    maybeStartWait(room);
  }, RESET_WAIT * 1000);
}

function leave(room, playerId, socket) {
  const seat = room.seats.indexOf(playerId);
  if (seat < 0) return;
  room.seats[seat] = null;
  farm.to(room.id).emit('OnPlayerLeft', { playerId });
  if (socket) socket.leave(room.id);
  const round = room.round, r = inRound(room, playerId);
  if (!round || round.finished || !r || r.packed) return;
  r.packed = true;
  const left = active(round);
  if (left.length === 1) {
    // The round is abandoned: the one left gets the pot back.
    const p = players.get(left[0].id);
    receive(room, p, round.pot);
    farm.to(room.id).emit('OnRevertChips', { playerId: p.id, revertChips: round.pot, playerChips: balance(room, p) });
    round.finished = true;
    scheduleReset(room);
  } else if (round.players[round.turn].id === playerId) {
    nextTurn(room);
  }
}

farm.on('connection', (socket) => {
  const on = (name, handler) => socket.on(name, (data, ack) => { const answer = handler(data || {}); if (typeof ack === 'function') ack(answer); });
  const roomOf = (d) => rooms.get(d.roomId);

  socket.on('disconnect', () => {
    if (socket.data.playerId) for (const room of rooms.values()) leave(room, socket.data.playerId, null);
  });

  on('JoinRoom', (d) => {
    const p = players.get(d.playerId);
    if (!p) return fail('Unknown player.');
    const room = [...rooms.values()].find((r) => (d.bootAmount ? r.isCash && r.bootAmount === d.bootAmount : !r.isCash));
    if (!room) return fail('No table with that boot amount.');
    for (const other of rooms.values()) if (other !== room) leave(other, p.id, socket);
    if (!room.seats.includes(p.id)) {
      if (balance(room, p) < room.bootAmount) return fail('Not enough balance for this table.');
      const free = room.seats.indexOf(null);
      if (free < 0) return fail('This table is full.');
      room.seats[free] = p.id;
    }
    return ok({ roomId: room.id, bootAmount: room.bootAmount, chaalLimit: room.chaalLimit, potLimit: room.potLimit, maxBlind: room.maxBlind, dealerPic: room.dealerPic });
  });

  on('ResubscribeRoom', (d) => {
    const room = roomOf(d);
    if (!room) return fail('Unknown table.');
    socket.data.playerId = d.playerId;
    socket.join(room.id);
    farm.to(room.id).emit('OnPlayerInfoList', playerInfoList(room));
    farm.to(room.id).emit('OnCurrentGameData', { pot: room.round && !room.round.finished ? room.round.pot : 0 });
    setImmediate(() => maybeStartWait(room));
    return ok();
  });

  const freeSeat = (message) => (d) => {
    const room = roomOf(d);
    if (!room) return fail('Unknown table.');
    leave(room, d.playerId, socket);
    return ok('', message);
  };
  on('LeaveTable', freeSeat('Left the table'));
  on('StandUp', freeSeat('Stood up'));

  on('SeeCard', (d) => {
    const room = roomOf(d), r = room && inRound(room, d.playerId);
    if (!r || room.round.finished || r.packed) return fail('You are not playing this round.');
    r.seen = true;
    farm.to(room.id).emit('OnCardSeen', { playerId: r.id });
    if (room.round.players.every((x) => x.seen)) {
      farm.to(room.id).emit('OnAllCardSeen', { players: room.round.players.map((x) => ({ playerId: x.id, cards: x.cards })) });
    }
    if (room.round.players[room.round.turn] === r && !room.round.sideShow) setImmediate(() => sendTurn(room)); // the seen player's stakes
    return ok({ playerId: r.id, cards: r.cards });
  });

  on('PlayerAction', (d) => {
    const room = roomOf(d), round = room && room.round;
    if (!round || round.finished || round.sideShow) return fail('No turn to play now.');
    const r = round.players[round.turn];
    if (r.id !== d.playerId) return fail('It is not your turn.');
    const p = players.get(r.id);
    const amount = Number(d.action === 'show' ? d.showAmount : d.action === 'sideshow' ? d.sideShowAmount : d.chaalAmount) || 0;
    if (d.action !== 'pack') {
      if (amount > balance(room, p)) return fail('Not enough balance.');
      pay(room, p, amount);
      round.pot += amount;
      if (d.action === 'chaal') round.stake = r.seen ? amount / 2 : amount;
    } else {
      r.packed = true;
    }
    farm.to(room.id).emit('OnPlayerAction', { playerId: r.id, action: d.action, hasRaised: !!d.hasRaised, betAmount: d.action === 'pack' ? 0 : amount, playerChips: balance(room, p), potAmount: round.pot });
    if (d.action === 'pack') {
      setImmediate(() => nextTurn(room));
    } else if (round.pot >= room.potLimit) {
      farm.to(room.id).emit('OnPotLimitReached', { pot: round.pot });
      setImmediate(() => showdown(room, active(round), 'pot limit'));
    } else if (d.action === 'show') {
      setImmediate(() => showdown(room, active(round), 'show'));
    } else if (d.action === 'sideshow') {
      const to = previousActive(round, round.turn);
      round.sideShow = { from: r.id, to: to.id };
      farm.to(room.id).emit('OnSideShowRequest', { fromPlayerId: r.id, toPlayerId: to.id, timer: TURN_TIME, maxTimer: TURN_TIME });
    } else {
      setImmediate(() => nextTurn(room));
    }
    return ok('', 'Done');
  });

  // toPlayerId is the one who asked for the side show, formPlayerId the one who answers.
  on('SideShowResponce', (d) => {
    const room = roomOf(d), round = room && room.round, side = round && round.sideShow;
    if (!side || side.from !== d.toPlayerId || side.to !== d.formPlayerId) return fail('No side show to answer.');
    round.sideShow = null;
    farm.to(room.id).emit('OnSideShowActionNotification', { toPlayerId: d.toPlayerId, formPlayerId: d.formPlayerId, action: !!d.responce });
    if (d.responce) {
      const asker = inRound(room, side.from), answerer = inRound(room, side.to);
      const winner = best([answerer, asker]), loser = winner === asker ? answerer : asker;
      const cards = { winner: { playerId: winner.id, cards: winner.cards }, loser: { playerId: loser.id, cards: loser.cards } };
      for (const s of farm.sockets.values()) if ([winner.id, loser.id].includes(s.data.playerId)) s.emit('OnSideShowWinnerCards', cards);
      loser.packed = true;
      farm.to(room.id).emit('OnSideShowPlayerPack', { sideShowLoserId: loser.id, sideShowWinnerId: winner.id });
      farm.to(room.id).emit('OnSideShowWinner', { sideShowLoserId: loser.id, sideShowWinnerId: winner.id });
    }
    setImmediate(() => nextTurn(room));
    return ok();
  });

  const spend = (d, id, amountOf, done) => {
    const room = roomOf(d), p = players.get(id);
    if (!room || !p || !room.seats.includes(id)) return fail('You are not at this table.');
    const amount = amountOf(room);
    if (balance(room, p) < amount) return fail('Not enough balance.');
    pay(room, p, amount);
    done(room, p);
    return ok();
  };

  on('TipToDealer', (d) => spend(d, d.playerId, (room) => room.bootAmount, (room, p) => {
    farm.to(room.id).emit('OnTipToDealer', { playerId: p.id, tipAmount: room.bootAmount, playerChips: balance(room, p) });
  }));

  on('ChangeDealer', (d) => spend(d, d.playerId, () => Number(d.dealerAmount) || 0, (room, p) => {
    room.dealerPic = d.dealerPic;
    farm.to(room.id).emit('OnChangeDealer', { playerId: p.id, dealerPic: d.dealerPic, dealerAmount: Number(d.dealerAmount) || 0, playerChips: balance(room, p) });
  }));

  on('GiftSend', (d) => spend(d, d.fromPlayerId, () => Number(d.giftAmount) || 0, (room, p) => {
    farm.to(room.id).emit('OnGiftSend', { fromPlayerId: p.id, toPlayerId: d.toPlayerId, fromPlayerChips: balance(room, p), giftId: d.giftId });
  }));
});

httpServer.listen(PORT, '127.0.0.1', () => console.log(`Game server stand-in listening on http://127.0.0.1:${PORT}`));
