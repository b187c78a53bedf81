#!/usr/bin/env bash
# Starts the power meter program against the stand-ins (there is no sensor hardware here):
# builds the LD_PRELOAD pty shim if missing (nothing else: build first with the README command),
# starts the sensor stand-in (stubs/SensorStandIn) in the background with one sensor of each kind,
# then the program (under xvfb-run when there is no $DISPLAY); the stand-in stops when the program exits.
# While it runs, control the stand-in with e.g.:
#   echo 'level SN1001 -20.5' > /tmp/sensor-standin.ctl    (input level in dBm: the reading follows)
#   echo 'remove SN1001' > /tmp/sensor-standin.ctl          (unplug; 'add SPEC' plugs one in)
# Environment: SENSOR_STANDIN_LIST (list file), SENSOR_STANDIN_CONTROL (control FIFO),
# SENSOR_STANDIN_LOG (stand-in output, default /tmp/sensor-standin.log). Arguments go to the program.
set -u
ROOT=$(cd "$(dirname "${BASH_SOURCE[0]}")/.." && pwd)
SHIM=$ROOT/stubs/ptyshim/libptyshim.so
STANDIN=$ROOT/stubs/SensorStandIn/bin/Debug/net48/SensorStandIn.exe
PROGRAM=$ROOT/USBPowerMeter/bin/Debug/net48/USBPowerMeter.exe
export SENSOR_STANDIN_LIST=${SENSOR_STANDIN_LIST:-/tmp/sensor-standin.list}
CONTROL=${SENSOR_STANDIN_CONTROL:-/tmp/sensor-standin.ctl}
LOG=${SENSOR_STANDIN_LOG:-/tmp/sensor-standin.log}

for f in "$STANDIN" "$PROGRAM"; do
    [ -f "$f" ] || { echo "start.sh: $f is missing: build first (see README)" >&2; exit 1; }
done
if [ ! -f "$SHIM" ]; then
    gcc -shared -fPIC -o "$SHIM" "$ROOT/stubs/ptyshim/ptyshim.c" -ldl || exit 1
fi

SENSORS=(
    usb:PS18:MA24218A:SN2001:1.2.3:PID_FF82      # BB USB sensor (PowerSensor18Usb, firmware updater)
    gs:GS:MA24507A:SN3001:1.0.0:PID_FF86         # GS sensor (SCPI on 127.0.0.1:59001)
    serial:PS18:MA24118A:SN1001:1.2.3:PID_FFCB   # PowerSensor18
    serial:PS4:MA24105A:SN1002:1.2.3:PID_FF80    # PowerSensor4
    serial:PS6:MA24106A:SN1003:1.2.3:PID_FFC9    # PowerSensor6
    serial:PS18:MA24240A:SN1004:1.2.3:PID_FF81   # the MA24240 loop
)
# The network sensor (PowerSensor18E: type 127.0.0.1 in its dialog) needs port 23.
if [ "$(id -u)" = 0 ] || [ "$(cat /proc/sys/net/ipv4/ip_unprivileged_port_start 2>/dev/null || echo 1024)" -le 23 ]; then
    SENSORS+=(tcp:PS18:MA24118A:SN4001:1.2.3)
else
    echo "start.sh: not root, so no network sensor on port 23" >&2
fi

rm -f "$SENSOR_STANDIN_LIST"
# Own process group, so that its socat children can be stopped with it.
setsid mono "$STANDIN" --control="$CONTROL" "${SENSORS[@]}" </dev/null >"$LOG" 2>&1 &
STANDIN_PID=$!

stop_standin() {
    kill -0 "$STANDIN_PID" 2>/dev/null || return 0
    [ -p "$CONTROL" ] && timeout 2 sh -c "echo quit > '$CONTROL'" 2>/dev/null
    for _ in $(seq 50); do
        kill -0 "$STANDIN_PID" 2>/dev/null || return 0
        sleep 0.1
    done
    kill -TERM -- "-$STANDIN_PID" 2>/dev/null || kill -TERM "$STANDIN_PID" 2>/dev/null
}
trap stop_standin EXIT

# The list file appears once every sensor (and every pty link) is up.
for _ in $(seq 200); do
    [ -f "$SENSOR_STANDIN_LIST" ] && break
    kill -0 "$STANDIN_PID" 2>/dev/null || { echo "start.sh: the sensor stand-in failed:" >&2; cat "$LOG" >&2; exit 1; }
    sleep 0.1
done
[ -f "$SENSOR_STANDIN_LIST" ] || { echo "start.sh: the sensor stand-in did not start:" >&2; cat "$LOG" >&2; exit 1; }

cd "$(dirname "$PROGRAM")" || exit 1
RUN=(env MONO_IOMAP=all LD_PRELOAD="$SHIM" mono "$PROGRAM" "$@")
if [ -z "${DISPLAY:-}" ]; then
    xvfb-run -a "${RUN[@]}"
else
    "${RUN[@]}"
fi
