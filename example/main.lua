-- The example's main script: Main starts it through LuaManager.
print("main.lua: " .. _VERSION .. " started")
print("ActionType.Move = " .. tostring(ActionType.Move) .. ", ActionDirection.IntToEnum(2) = " .. tostring(ActionDirection.IntToEnum(2)))
print("Segment: " .. Segment.New({x = 0, y = 0}, {x = 3, y = 4}):ToString())

-- C# events reach Lua here (EventManager.LuaBroadcast).
CToLuaEvent = {}
function CToLuaEvent.Brocast(name, arg)
	print("event " .. tostring(name) .. ": " .. tostring(arg))
end

-- The script ends the example: it reads its own file through MyWWW, and when the answer comes (frames later) it quits.
local path = debug.getinfo(1, "S").source:sub(2)
MyWWW.GetRequest(MyWWW.AdjustLocalPath(path), function(www)
	print("MyWWW answered: " .. (www.error or (#www.text .. " bytes")))
	GameManager.Quit()
end)
