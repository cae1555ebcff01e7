ID	egg	drop_time	drop_chance
1	1	60	100
